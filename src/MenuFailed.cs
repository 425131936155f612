using UnityEngine;

public class MenuFailed : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Clears gameType so closing a red pack or cash window does not call ShowFail again.
	/// </summary>
	public void OnEnable()
	{
		braleTecCommonData.gameType = "";
	}
}
