/*
 * Exit tile that, in the scene named GameplayScene, shows its keypass object only while the
 * current level is incomplete.
 */
using Assets.Scripts.Models;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TileBehaviourExit : TileBehaviourBase
{
	[Header("--Other--")] [SerializeField]
	private GameObject _keypass;

	protected override void Awake() 
	{
		base.Awake();
		if (SceneManager.GetActiveScene().name.Equals("GameplayScene", System.StringComparison.Ordinal))
		    _keypass.SetActive(!GameData.CurrentLevelData.Completed);
	}

	/// <summary>
	/// Turns the keypass object off regardless of level state.
	/// </summary>
	public void HideKeyPass()
	{
		_keypass.SetActive(false);
	}
}
