/*
 * Recolours and re-skins the preview character in the player editor. The five colour setters each
 * tint one sprite layer. updateHair and updateKit load a replacement animator controller from
 * Resources and restart the hair, kit and body animators at the start of Idle so the layers stay
 * in step. init must run first because it caches the body Animator those two methods use.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerEditorBuilder : MonoBehaviour {
	public SpriteRenderer spriteHair;
	public SpriteRenderer spriteSkin;
	public SpriteRenderer spriteKit1;
	public SpriteRenderer spriteKit2;
	public SpriteRenderer spriteKit3;
	public Animator hairAnimator;
	public Animator kitAnimator;

	private Animator characterAnimator;

	// Public
	public void init(){
		characterAnimator = GetComponent<Animator> ();
	}

	public void updateSkinColor(Color color){
		spriteSkin.color = color;
	}

	public void updateHairColor(Color color){
		spriteHair.color = color;
	}

	public void updateKit1Color(Color color){
		spriteKit1.color = color;
	}

	public void updateKit2Color(Color color){
		spriteKit2.color = color;
	}

	public void updateKit3Color(Color color){
		spriteKit3.color = color;
	}

	public void updateHair(string id){
		hairAnimator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/Player_"+id+"_Animator");
		hairAnimator.Play ("Idle", -1, 0);
		kitAnimator.Play ("Idle", -1, 0);
		characterAnimator.Play ("Idle", -1, 0);
	}

	public void updateKit(string id){
		kitAnimator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/"+id+"_Animator");
		hairAnimator.Play ("Idle", -1, 0);
		kitAnimator.Play ("Idle", -1, 0);
		characterAnimator.Play ("Idle", -1, 0);
	}
}
