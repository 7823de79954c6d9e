/*
 * Sizes a particle effect and an arrow object once at start, by the resolution style from
 * machineStyleDetective; lower style numbers get larger particles and arrow scales.
 */
using UnityEngine;

public class fixE0011Scale : MonoBehaviour 
{
  public GameObject effectArrow;
  public ParticleSystem ps ;
    //===============================

  void Start ()
  {
    ps = GetComponent<ParticleSystem>();
    // If the arrow is not assigned it returns before any sizing, leaving the authored values.
    if (effectArrow == null){print("null exception !!");return;}
    suit();
  }
 //===============================

  void suit()
  {
    // Styles above 3 match no branch and keep the authored sizes.
    if (machineStyleDetective.myResolutionStyle == 0)
    { 
      ps.startSize = 0.25f; 
      effectArrow.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
    }
    else if (machineStyleDetective.myResolutionStyle == 1 )
    {  
      ps.startSize = 0.2f; 
      effectArrow.transform.localScale = new Vector3(1f,1f,1f);
    }
    else if (machineStyleDetective.myResolutionStyle == 2)
    { 
      ps.startSize = 0.15f; 
      effectArrow.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

    }
    else if (machineStyleDetective.myResolutionStyle == 3)
    { 
      ps.startSize = 0.08f; 
      effectArrow.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
    }
  }
}
