using UnityEngine;

public class MoveForward : MonoBehaviour {

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
	}

	public float speed;
	static int walkState = Animator.StringToHash ("Base.walk");

	Animator anim;
	// Update is called once per frame
	void Update () {
		if(anim.GetCurrentAnimatorStateInfo(0).nameHash!=533282942)
			transform.Translate (Vector3.forward * Time.deltaTime * speed);
	}
}
