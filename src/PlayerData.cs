/*
 * Holds one player's settings as public fields with defaults: prefab, break material, sounds,
 * leaderboard IDs, speed and rotation tuning, muzzle list and banner sprite. It has no methods, so
 * other code reads and sets each value directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerData
{
	public PlayerType type;
	
	/// <summary>
	/// ハイスコアーなどに使用する名前
	/// </summary>
	public string name;

	//	どのプレイヤーに必要なもの
	public GameObject prefab;

	public Material	breakMaterial;

	/// <summary>
	/// 壊れるときのメッシュフラグ.
	/// </summary>
	public bool		isCrossOver;

	/// <summary>
	/// モデルに対してライティングを有効にする.
	/// </summary>
    public bool		modelLightingFlag = false;

	public BulletSoundData bossKillSound;
	public BulletSoundData sound;

	/// <summary>
	/// このプレイヤーのランキングIDです、LeaderBordがインターナショナル
	/// </summary>
	public string leaderBordID = "NONE";
	/// <summary>
	/// Defaults to "NONE", like leaderBordID.
	/// </summary>
	public string hardBordID   = "NONE";

	public float	speed       = 25f;
	public float	animScale   = 1.3f;
	public int      gachaCountMax = 3;

	public float rotateTargetZ = 1.0f;
	public float rotateTargetX = 0.7f;
	public float rotateSpeed = 15f;
    public bool  animReverse = true;

	public string linkURL = string.Empty;//内部URL 次回くる時楽しみにね
	
	/// <summary>
	/// Starts as an empty list, never null on a new instance.
	/// </summary>
	public List<MuzzleData> muzzleList = new List<MuzzleData>();

  public float modelOffsetY = -4f;

	/// <summary>
	/// The defaults pair 1 with 2; the class does not check that min stays at most max.
	/// </summary>
	public float  soundDelayMin = 1f;
	public float  soundDelayMax = 2f;

    public Sprite spriteBanner;
}
