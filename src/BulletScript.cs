using UnityEngine;

public class BulletScript : MonoBehaviour
{
    public AudioClip Sound;

    public float Speed;

    private Rigidbody2D Rigidbody2D;

    private Vector2 Direction;


    private void Start()
    {
        //Hacemos referencia al Rigidbody.
        Rigidbody2D = GetComponent<Rigidbody2D>();
        // The clip plays through the main camera's AudioSource, so the sound keeps playing after
        // this bullet is destroyed.
        Camera.main.GetComponent<AudioSource>().PlayOneShot(Sound);
    }
    
    private void Update()
    {
        //Nos movemos en la direccion que establezcamos.
        Rigidbody2D.velocity = Direction * Speed;
    }


    //Funciones de la clase.

    public void SetDirection(Vector2 direction)    //Establecemos la direccion que le pasemos.
    {
        Direction = direction;
    }

    public void SetScale(Vector2 direction)     //Cambiamos la escala de la bala dependiendo sea derecha o izquierda.
    {
        if (direction == Vector2.right)
        {
            // The sign of x flips the sprite. Any direction other than exactly left or right
            // leaves the prefab's scale unchanged.
            transform.localScale = new Vector3(5f, 5f, 1f);
        }
        else if (direction == Vector2.left)
        {
            transform.localScale = new Vector3(-5f, 5f, 1f);
        }
    }

    public void DestroyBullet()
    {
        Destroy(gameObject);
    }
    

    //Esta funcion es para cuando la bala choca con los objetos
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only objects with a LarretaScript react. The bullet passes through everything else and
        // lives until its timed Destroy.
        LarretaScript enemy = collision.GetComponent<LarretaScript>();
        if(enemy != null)
        {
            enemy.Hit();
            Destroy(gameObject);
        }
    }
}
