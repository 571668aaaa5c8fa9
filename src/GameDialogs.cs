using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD and the end-of-level dialogs on the MainCamera object; each dialog is a panel made active.
/// </summary>
public class GameDialogs : MonoBehaviour
{
	public GameObject heathBar;
	public GameObject btn_Shoot;
	public GameObject successPanel;
	public GameObject failedPanel;
	public GameObject timesUpPanel;

	public void Dia_Success ()
	{
		successPanel.SetActive (true);
	}

	// The failed panel's Text shows why the level failed.
	public void Dia_Failed (string statement)
	{
		failedPanel.GetComponent<Text> ().text = statement;
		failedPanel.SetActive (true);
	}

	public void Dia_TimesUp ()
	{
		timesUpPanel.SetActive (true);
	}
}
