/*
 * Trigger zone that sets traceFlg on the first ConTitanHead found under its parent while a
 * Player-tagged collider stays inside, and clears it when that collider leaves.
 */
using UnityEngine;

public class HeadTaceEria : MonoBehaviour
{
	ConTitanHead CTHcash;
	
	//最初に呼び出し
	public void Start ()
	{ 
		//親から、子(子の子)コンポーネント参照、指定型のコンポーネント取得
		CTHcash=(ConTitanHead)transform.parent.transform.GetComponentInChildren(typeof(ConTitanHead));
	}
	
	//毎フレーム呼び出し
	public void Update ()
	{
		
	}
	
	//衝突判定
	public void OnTriggerStay(Collider c){
		
		if(c.tag=="Player"){
			CTHcash.traceFlg=true;
		}
		
	}
	//衝突判定解除
	public void OnTriggerExit(Collider c){
		
		if(c.tag=="Player"){
			CTHcash.traceFlg=false;
		}
		
	}
}
