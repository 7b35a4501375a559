using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each frame, passes the current combo to the Animator as the "Combo" float, so gauge states can
/// react to it.
/// </summary>
public class GaugeAnimation : MonoBehaviour {

    Animator anim;
    GameManager gm;
    PlayerController player;
    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();

        //Find objects
        gm = FindObjectOfType<GameManager>();
        player = FindObjectOfType<PlayerController>();
    }
	
	// Update is called once per frame
	void Update () {

        Animations();
	}

    void Animations() {

        anim.SetFloat("Combo", gm.combo);
    }
}
