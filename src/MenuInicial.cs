using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuInicial : MonoBehaviour
{   
    public void Jugar()
    {
        // This clears the pause state left by the previous scene. timeScale and
        // AudioListener.pause persist across scene loads.
        Time.timeScale = 1f;
        AudioListener.pause = false;
        // The game scene must come right after this one in the build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1); //Aca cada vez que demos jugar, pasa a la siguiente escena.
    }
    public void Salir()
    {
        Debug.Log("Salir...");        
        Application.Quit();
    }
}
