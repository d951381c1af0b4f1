/*
 * Scrolls a slot reel's child symbols downward each physics step while spin is true. Any child
 * that falls to y -10 or below is moved up 1050 so it re-enters from the top. Three placement
 * methods stack the children, drop them all to -1000, or scatter them over fixed offsets.
 */
using UnityEngine;
using System.Collections.Generic;

public class Reel : MonoBehaviour 
{

	/// <summary>
	/// Points at whichever Reel woke last.
	/// </summary>
	public static Reel instance;
	public bool spin;
	private int speed;
	List<int> parts = new List<int>();

	public void Awake()
	{
		instance = this;
	}

	void Start()
	{
		spin = false;
		// Units per second; FixedUpdate multiplies by Time.deltaTime, so a 0.02 s step moves 30
		// units.
		speed = 1500;
	}

	public void Reset()
	{
		// Stacks the children 150 apart from y 0: 0, 150, 300 and so on.
		int reset = 0;
		foreach (Transform child in transform)
		{
			child.transform.position = new Vector3(child.transform.position.x, reset, child.transform.position.z);
			reset += 150;
		}
	}

	void FixedUpdate()
	{
		if (spin == true) 
		{
			foreach (Transform child in transform) 
			{
				child.transform.Translate (Vector3.down * (Time.deltaTime * speed));
				if (child.transform.position.y <= -10) 
				{
					// A child at y -20 moves to 1030.
					child.transform.position = new Vector3 (child.transform.position.x, child.transform.position.y + 1050, child.transform.position.z);
				}

			}
		}

	}

	/// POSITION SLOT PRINCIPAL


	public void ResetPosition()
	{
		foreach(Transform child in transform)
		{
			child.transform.position = new Vector3(child.transform.position.x, -1000, child.transform.position.z);
		}
	}

	public void RandomPosition()
	{
		// Adds seven offsets on each call, and each child takes and removes one at random, so no
		// two children share one; offsets no child takes stay in the list for the next call.
		parts.Add (0);
		parts.Add (-400);
		parts.Add (-500);
		parts.Add (-600);
		parts.Add (-700);
		parts.Add (-800);
		parts.Add (-900);
		foreach (Transform child in transform) 
		{
			int num = Random.Range (0, parts.Count);
			// Offsets are relative to the parent's world y: with a parent at 200, the offset -400
			// gives -200.
			child.transform.position = new Vector3 (child.transform.position.x, parts [num] + transform.parent.GetComponent<RectTransform> ().transform.position.y, child.transform.position.z);
			parts.RemoveAt (num);
		}
	}
}
