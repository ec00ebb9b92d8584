using UnityEngine;

public class CameraController : MonoBehaviour
{
	Vector3 dir;
  // Use this for initialization
  void Start()
  {
      // The offset captured at start is kept for the whole run.
      dir =Player.instance.transform.position - transform.position;
  }
    void LateUpdate()
    {
      if (!GameController.instance.isGameOver)
      {
        // Each frame closes 1/40 of the gap, scaled by car speed; a 4-unit lag at speed 1.2 closes
        // 0.12.
        transform.position += (Player.instance.transform.position - (dir + transform.position)) / 40 * Player.instance.speed;
      }
    }
  // Update is called once per frame
  void Update()
  {

  }
  void FixedUpdate()
  {

  }
}
