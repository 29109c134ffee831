/*
 * Sets one ranking row's rank, name and score texts from already-formatted strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArcadeRoomRank : MonoBehaviour {
	//順位名
	public Text rankText;
	//名前
	public Text nameText;
	//スコア
	public Text scoreText;

	public void Init(string rank, string name, string score){
		rankText.text = rank;
		nameText.text = name;
		scoreText.text = score;
	}
}
