/*
 * Pauses and resumes play by setting Time.timeScale and AudioListener.pause and swapping which of
 * the pause button and pause menu is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuPausa : MonoBehaviour
{
    [SerializeField] GameObject botonPausa;
    [SerializeField] GameObject menuPausa;
    public void Pausa() //Aca se activa el menu de pausa y se pausa el juego.
    {
        Time.timeScale = 0f;
        botonPausa.SetActive(false);
        menuPausa.SetActive(true);
        AudioListener.pause = true;
    }

    public void Reanudar()
    {
        Time.timeScale = 1f;
        botonPausa.SetActive(true);
        menuPausa.SetActive(false);
        AudioListener.pause = false;
    }

    public void Menu()
    {
        // Time stays stopped after loading the previous build index; MenuInicial.Jugar sets it
        // back to 1.
        Time.timeScale = 0f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

}
