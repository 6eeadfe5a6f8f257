using UnityEngine;

/// <summary>
/// The title screen. Its start button opens a play session; aTitleCheck tells when a title is earned.
/// </summary>
public class TitleManager : MonoBehaviour {
	public GameMainManager gameMain; //ゲームメイン画面
	public int[] swordTitles; //称号を得る剣の数
	public int[] expTitles; //称号を得る経験値

	public void Open(){
		gameObject.SetActive(true);
	}

	public void Close(){
		gameObject.SetActive(false);
	}

	public void OnClickGameMain(){
		Close();
		gameMain.Open();
	}

	/// <summary>
	/// True when the EXP or the sword total given has just reached a title's threshold.
	/// </summary>
	public bool aTitleCheck(int _exp, int _swords){
		for(int i = 0; i < expTitles.Length; i++){
			if(_exp == expTitles[i]){
				return true;
			}
		}
		for(int i = 0; i < swordTitles.Length; i++){
			if(_swords == swordTitles[i]){
				return true;
			}
		}
		return false;
	}
}
