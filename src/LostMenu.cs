using UnityEngine;
using UnityEngine.SceneManagement;

public class LostMenu : MonoBehaviour
{
    public void VolverJugar()
    {
        Time.timeScale = 1f;
        // This assumes the game scene sits directly before this one in the build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1); //Aca volvemos a la escena del juego (Index - 1)
    }
    public void VolverMainMenu() //Aca Volvemos al menu principal.
    {
        // This assumes the main menu is two build indexes back.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 2); //Index - 2 (menu principal es = 0)
    }
}
