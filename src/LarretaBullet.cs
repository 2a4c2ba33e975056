using UnityEngine;

public class LarretaBullet : MonoBehaviour
{

    public AudioClip Sound1;

    public float Speed;

    private Rigidbody2D Rigidbody2D;

    private Vector2 Direction;


    private void Start()
    {
        //Hacemos referencia al Rigidbody.
        Rigidbody2D = GetComponent<Rigidbody2D>();
        // The clip plays on the camera's AudioSource, so it outlives this bullet.
        Camera.main.GetComponent<AudioSource>().PlayOneShot(Sound1);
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
            // The negative x mirrors the sprite for leftward shots. Other directions keep the
            // prefab scale.
            transform.localScale = new Vector3(2.5f, 2.5f, 1f);
        }
        else if (direction == Vector2.left)
        {
            transform.localScale = new Vector3(-2.5f, 2.5f, 1f);
        }
    }

    public void DestroyBullet()
    {
        Destroy(gameObject);
    }
    

    //Esta funcion es para cuando la bala choca con los objetos
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the player takes damage. Other colliders are ignored, and the bullet survives until
        // Shoot's 2-second Destroy.
        MileiMove player = collision.GetComponent<MileiMove>();
        if(player != null)
        {
            player.Hit();
            Destroy(gameObject);
        }
    }
}
