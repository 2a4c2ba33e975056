/*
 * Keeps a score that LarretaScript.Hit raises by one per kill, writes it into the attached
 * TextMeshProUGUI every frame, and plays a sound through the main camera's AudioSource on each
 * award.
 */
using UnityEngine;
using TMPro;

public class TextScript : MonoBehaviour
{
    public AudioClip kill;
    public AudioClip cKill;
    public AudioClip DKill;

    float score;
    TextMeshProUGUI textMesh;
    private void Start()
    {
        textMesh = GetComponent<TextMeshProUGUI>();    
    }
    private void Update()
    {
        textMesh.text = "Score: " + score.ToString();
        Debug.Log("Score " + score.ToString());
    }

    public void SumarPuntos(float points) //Cada vez que matemos a un larreta le sumamos un punto.
    {
        score = score + points;
        // Totals of exactly 5 and 10 get their own clips; any other total, such as 3 or 11, plays
        // kill.
        if (score != 5 && score != 10)
        {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(kill);
        }
        else if (score == 5)
        {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(cKill);
        }
        else if (score == 10)
        {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(DKill);
        }
    }
}
