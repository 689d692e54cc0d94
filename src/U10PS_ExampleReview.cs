/*
 * Shows one group of example objects at a time and puts its name in a UI text. Start calls Next to
 * move from no group to the first; the arrow keys call Previous and Next, which hide the current
 * group, shift the index by one, then show the new group and set the label. Neither wraps around
 * at either end.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class U10PS_ExampleReview : MonoBehaviour
{
	public Text exampleName;
	public Example[] examples;
	/// <summary>
	/// -1 means nothing is shown yet, so the first Next skips the hide loop.
	/// </summary>
	private int currentIndex = -1;

	// Start is called before the first frame update
	void Start()
	{
		Next();
	}

	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			Previous();
		}

		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			Next();
		}
	}

	public void Next()
	{
		if (currentIndex + 1 >= examples.Length)
		{
			return;
		}

		if (currentIndex != -1)
		{

			for (int i = 0; i < examples[currentIndex].objects.Length; i++)
			{
				examples[currentIndex].objects[i].gameObject.SetActive(false);
			}

		}

		currentIndex++;
		for (int i = 0; i < examples[currentIndex].objects.Length; i++)
		{
			examples[currentIndex].objects[i].gameObject.SetActive(true);
		}

		exampleName.text = examples[currentIndex].name;
	}

	public void Previous()
	{
		if (currentIndex - 1 < 0)
		{
			return;
		}

		for (int i = 0; i < examples[currentIndex].objects.Length; i++)
		{
			examples[currentIndex].objects[i].gameObject.SetActive(false);
		}

		currentIndex--;
		for (int i = 0; i < examples[currentIndex].objects.Length; i++)
		{
			examples[currentIndex].objects[i].gameObject.SetActive(true);
		}

		exampleName.text = examples[currentIndex].name;
	}
}

[Serializable]
public class Example
{
	public GameObject[] objects;
	public string name;
}
