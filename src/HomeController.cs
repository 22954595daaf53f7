/*
 * A MonoBehaviour whose Start is empty, so it adds no behaviour to its GameObject.
 */
using UnityEngine;



public class HomeController : MonoBehaviour {

    void Start () {
      
	}

}
