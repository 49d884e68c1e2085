/*
 * Moves its object every frame along direction at speed units per second, and destroys the object
 * once no camera renders it.
 */
using UnityEngine;

public class MoveTarget : MonoBehaviour
{
    public float speed = 1f;
    
    public Vector2 direction = Vector2.right;
    
	private void OnBecameInvisible()
	{
		Destroy(gameObject);
	}
	
	private void Update()
	{
		transform.Translate(direction * speed * Time.deltaTime);
	}
}
