/*
 * Keeps a single background-music object alive across scene loads: the first survives, and later
 * copies destroy themselves in Awake.
 */
using UnityEngine;

public class BGM : MonoBehaviour
{
  public static BGM instance;
  public bool isds = true;
  public static bool haveBGM = false;
  void Awake()
  {
    if (haveBGM && isds)
    {
      Destroy(gameObject);
    }
    else
    {
      instance = this;
    }
  }
  void Start()
  {
    DontDestroyOnLoad(gameObject);
    haveBGM = true;
    isds = false;
  }
}
