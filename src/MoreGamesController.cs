/*
 * Opens the publisher's "moregame" link when invoked.
 */
using UnityEngine;

public class MoreGamesController: MonoBehaviour {

	public void GoToMoreGames() {
		Adunion4Unity.Instance.linkTo("moregame");
	}
}
