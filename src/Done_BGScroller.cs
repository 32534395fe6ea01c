/*
 * Scrolls a background along its local y axis each frame while RunManagerScript allows it,
 * stopping at world y -5; PositionReset returns it to the start and re-enables movement.
 */
using UnityEngine;

public class Done_BGScroller : MonoBehaviour 
{
	public float scrollSpeed;
	bool MoveFlg;
	RunManagerScript RunMSc;

	void Start()
	{
		PositionReset();
		RunMSc = GameObject.FindWithTag("RunManagerTag").GetComponent<RunManagerScript>();
	}

	public void PositionReset()
	{
		MoveFlg=true;
		gameObject.transform.position=new Vector3(0.0f,5.0f,16.0f);
	}

	void Update ()
	{
		if(MoveFlg && RunMSc.ReqHaikeiMove()==true){
			gameObject.transform.Translate(0.0f,scrollSpeed*Time.deltaTime,0.0f);
			// Any overshoot past -4.99 is snapped to exactly -5, so the stop height is the same
			// every time.
			if(gameObject.transform.position.y<=(-4.99f)){
				MoveFlg=false;
				Vector3 pos=gameObject.transform.position;
				pos.y=-5.0f;
				gameObject.transform.position=pos;
			}
		}
	}
}
