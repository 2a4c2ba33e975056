using UnityEngine;
using Random = UnityEngine.Random;

public class LarretaScript : MonoBehaviour
{   
    //Version 1
    int Health = 2;

    //Version 2
    int MaxEnemy = 5;
    /// <summary>
    /// Before a spawn the counter is set to the number of live enemies, so clones share the cap.
    /// </summary>
    int currentEnemies = 1;
    public GameObject LarretaWeaponPrefab;

    public GameObject milei;

    public TextScript txt;

    float timer;
    float LastShoot;

    //Version 4: Spawn V2

    private void Spawn(){
        // This clones the enemy object itself, with its current field values such as Health and
        // timer, at a random x between 0 and 50 on a fixed ground height.
        Instantiate(gameObject, new Vector3(Random.Range(0f, 50f),-2.5f, 0), Quaternion.identity);
    }

    
    //Funciones de la clase.
    private void Update()
    {
        // Only an exact timeScale of 1 runs the logic, so a pause at 0 halts spawning and
        // shooting.
        if (Time.timeScale == 1)
        {
            //Spawn
            if (timer <= 10)
            {    
            timer += Time.deltaTime;
            }else{
            // After about 10 seconds this spawns one enemy. While the count is at the max, the
            // timer is not reset and it waits.
            currentEnemies = FindObjectsOfType<LarretaScript>().Length;
            if (currentEnemies < MaxEnemy)
            {
                timer = 0;
                Spawn();
                currentEnemies++;
            }
        }
            //Atacar y mirar'
            if (milei != null)
            {
                // The enemy faces the player. At equal x it faces right.
                if ((milei.transform.position - transform.position).x >= 0)
                {   
                    transform.localScale = new Vector3(10f, 10f, 1f);
                }else{
                transform.localScale = new Vector3(-10f, 10f, 1f);
            }
                //Va a atacar si el milei esta cerca.
            if (Mathf.Abs(milei.transform.position.x - transform.position.x) < 5 && Time.time > LastShoot + 0.8f)
            {
                Shoot();    
                LastShoot = Time.time;  
            }
            
            }
        }
    }
    private void Shoot()
    {
    
        Vector3 direction;
        // The facing is read back from the scale set in Update, so a scale other than 10 or -10
        // fires left.
        if (transform.localScale.x == 10f)
        { 
            direction = Vector2.right;

        }else
        {
            direction = Vector2.left;
        }

        //Se instancia el prefab de la bala enemiga.
        GameObject bullet = Instantiate(LarretaWeaponPrefab, transform.position + direction * 1.5f, Quaternion.identity);
        bullet.GetComponent<LarretaBullet>().SetDirection(direction);
        bullet.GetComponent<LarretaBullet>().SetScale(direction);
        Destroy(bullet, 2); //Destruir la bala despues de 2 segundos.
        
    }

    public void Hit() //Funcion para pegarle a la larreta.
    {

        Health--;

        // The check is for exactly zero, so with Health 2 the second hit kills. Destroy takes
        // effect at the end of the frame, so the lines below still run.
        if(Health == 0){
            //Version 4:Mas cantidad de enemigos.
            Destroy(gameObject);
            //Version 3:Sumarle a los puntos.
            txt.SumarPuntos(1);
            currentEnemies--;
         }
    }
}
