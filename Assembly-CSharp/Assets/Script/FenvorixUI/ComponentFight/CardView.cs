/*
 * Drives one playing card's look: a face built from value, type and number sprites, or a back,
 * plus flip, spin, fade and fly animations. cardValue is the shared state. Show writes it and
 * picks sprite frames, while FlipTo, RotateToShowCard and FadeToShowCard store the new value first
 * and let Update or timed invokes call Show partway through the animation. Fly2Point runs on its
 * own repeating invoke, moving and scaling the card. A card whose value is still negative at Start
 * shows its back.
 */
using UnityEngine;
using Fenvorix;

public class CardView:BasePrefab{
	
	#region 组件
	public PackedSprite ps;
	public PackedSprite typePs;
	public PackedSprite numPs;
	public PackedSprite cardFrame;
	public PackedSprite selectPs;
	public PackedSprite selectClipPs;
	public PackedSprite foldPs;
	#endregion
	
	/// <summary>
	/// Degrees turned in the current flip, rising from 0 to 90 and then falling back to 0.
	/// </summary>
	float		curAngle;
	bool		fliping = false;
	float		rotSpd = 360;
	/// <summary>
	/// +1 while turning away; set to -1 once the face is swapped at 90 degrees.
	/// </summary>
	float 		flipDir = 1;
	/// <summary>
	/// Any negative value means the back is shown.
	/// </summary>
	int 		cardValue = -1;
	float 		flySpd;
	Vector3 iniPos;
	Vector3 targetPos;
	float 		maxDistance;
	/// <summary>
	/// Set by Fly2Point: -1 shrinks toward the target, 1 grows from the start point, 0 leaves the
	/// scale alone.
	/// </summary>
	int 		scaleType = -1;
	bool		bFadeClear = false;
	bool		bRotate = false;
	
	public int GetCardValue(){
		return cardValue;
	}
	
	void Awake(){
		// Sizes the card's BoxCollider to the main sprite so a tap anywhere on the card hits it.
		BoxCollider cd = collider as BoxCollider;
		cd.size = new Vector3(ps.width,ps.height,0.1f);
	}	
	
	// Use this for initialization
	void Start () {
		if(cardValue < 0)
			ShowBack();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(fliping){
			float oldAngle = curAngle;
			// At 360 degrees per second, each 90-degree leg takes about 0.25 s, so a full flip
			// takes about 0.5 s.
			curAngle += flipDir*rotSpd*Time.deltaTime;
			
			// At 90 degrees the card is edge-on, so the face is swapped here, the angle is clamped
			// and the turn reverses.
			if(curAngle >= 90  && oldAngle < 90){
				Show(cardValue);
				curAngle = 90;
				flipDir *= -1;
			}
			else if(oldAngle > 0 && curAngle <= 0){
				curAngle = 0;
				fliping = false;
				transform.localRotation = Quaternion.identity;
			}
			// Rotates only by this frame's change, so the clamping above keeps the total turn at
			// exactly 90 and then back to 0.
			transform.RotateAround(transform.position,Vector3.up,curAngle - oldAngle);
			if(!fliping){
				transform.localRotation = Quaternion.identity;
				transform.localScale = new Vector3(1,1,1);
			}
		}
		
		if(bRotate)
		{
			// Adds 15 degrees a frame and stops at 330, so a spin lasts 22 frames before the value
			// is shown.
			gameObject.transform.localEulerAngles+=new Vector3(0,15,0);
			if(gameObject.transform.localEulerAngles.y>=330)
			{
				bRotate = false;
				Show(cardValue);
				gameObject.transform.localEulerAngles = Vector3.zero;
			}
				
		}
	}
	
	public void Fly2Point(Vector3 tarPos,int _scaleType,float flySpeed=38){
		iniPos = gameObject.transform.position;
		targetPos = tarPos;
		// The flight always ends at z = -30, whatever z tarPos has.
		targetPos.z = -30;
		scaleType = _scaleType;
		flySpd = flySpeed;
		maxDistance = Vector3.Distance( gameObject.transform.position,tarPos);
		// Calls the private overload by name every 0.03 s after a 0.1 s delay.
		InvokeRepeating("Fly2Point",0.1f,0.03f);
	}
	
	void Fly2Point(){
		
		if(gameObject.transform.localPosition != targetPos){
			// flySpd is a step per tick, not per second: the default moves 38 units every 0.03 s.
			gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition,targetPos,flySpd);
			float dis = Vector3.Distance( gameObject.transform.localPosition,targetPos);
			if(scaleType == -1){
					dis = Vector3.Distance( gameObject.transform.localPosition,targetPos);
					// With a quarter of maxDistance left, the scale is sqrt(0.25) = 0.5.
					float factor = Mathf.Sqrt(dis/maxDistance);
					gameObject.transform.localScale = new Vector3(factor,factor,1);
			}else if(scaleType == 1){
					dis = Vector3.Distance(iniPos, gameObject.transform.position);
					float sc = Mathf.Sqrt(dis/maxDistance);
					gameObject.transform.localScale = new Vector3(sc, sc, 1);
			}	
					
		}else{
			// On arrival the ticking stops and the scale snaps to 0 for type -1 or 1 for type 1.
			CancelInvoke("Fly2Point");
			if(scaleType != 0){
					float sc = scaleType == -1 ? 0 : 1;
					gameObject.transform.localScale = new Vector3(sc,sc,sc);
			}	
		}
	}
	
	public void ShowSelected(bool flag, int num=0){
		if(flag)
		{
			// Starts the animations only while the highlight is hidden, so repeated calls do not
			// restart them.
			if(selectPs.IsHidden()){
					selectPs.Hide(false);
					if(num == 1)
						selectClipPs.Hide(false);
					selectPs.PlayAnim(num);
					// On non-CN devices the clip animation index is offset by 2, so num 1 plays
					// clip 1 or 3.
					int idx = @global.isCnDevice() ? 0 : 2;
					selectClipPs.PlayAnim(num+idx);
			}
			
		}
			
		else
		{
			selectClipPs.Hide(true);
			selectPs.Hide(true);
		}

	}
	
	public void ShowFold(bool bShow)
	{
		foldPs.Hide(!bShow);
		int idx = @global.isCnDevice() ? 1 : 0;
		foldPs.PlayAnim(idx);
	}
		
	public void FlipTo(int card,bool bSound = true){
		if(bSound)
			Utility.audioPlayer.PlaySnd("sound/turn");
			
		// The sound above plays even when the flip is ignored here.
		if(!fliping && cardValue != card){
			cardValue = card;
			fliping = true;
			flipDir = 1;
			curAngle = 0;
		}
	}
	
	public void ShowBack(){
		Show(-1);
	}
	
	public void Show(int card){
			cardValue = card;
		
		// Animation 0 holds the faces, indexed by value; animation 1 is the back, which IsBack
		// checks.
		if(cardValue >= 0){
			typePs.PlayAnim(0,Fenvorix.Card.CardColor(cardValue));
			typePs.PauseAnim();
			
			numPs.PlayAnim(0,cardValue);
			numPs.PauseAnim();
			
			cardFrame.PlayAnim(0,0);
			
			ps.PlayAnim(0,cardValue);
			ps.PauseAnim();
			HideFrame(false);
		}else{
			HideFrame(true);
			ps.PlayAnim(1,0);
		}
	}
	
	void HideFrame(bool flag){
		cardFrame.Hide(flag);
		typePs.Hide(flag);
		numPs.Hide(flag);
	}
	
	public bool IsBack(){
		return ps.GetCurAnim().index == 1;
	} 
	
	/// <summary>
	/// Fades the sprite out; ShowCard swaps the face at 0.3 s and fades it back in.
	/// </summary>
	public void FadeToShowCard(int card){
		cardValue = card;
		bFadeClear = true;
		InvokeRepeating("FadeSprite",0.1f,0.03f);
		Invoke("ShowCard",0.3f);
	}
	
	void FadeSprite(){
		if(bFadeClear)
		{
			Color c = ps.Color;
			if(ps.Color.a >= 0)
			{
				// Alpha changes by 0.1 per 0.03 s tick, so a full fade takes about 10 ticks.
				c.a-=0.1f;
				ps.SetColor(c);
			}
			else
			{
				c.a = 0;
				ps.SetColor(c);
			}
		}
		else
		{
			Color c = ps.Color;
			if(ps.Color.a <= 1)
			{
				c.a+=0.1f;
				ps.SetColor(c);
			}
			else
			{
				c.a = 1;
				ps.SetColor(c);
				CancelInvoke("FadeSprite");
			}
		}
	} 
	
	void ShowCard()
	{
		Show(cardValue);
		bFadeClear=false;
		CancelInvoke("FadeSprite");
		// Restarting the timer makes the fade-in begin 0.1 s after the swap.
		InvokeRepeating("FadeSprite",0.1f,0.03f);
	}
	
	public void RotateToShowCard(int card)
	{
		// The back shows during the spin; Update shows the stored value once the spin ends.
		ShowBack();
		bRotate = true;
		cardValue = card;
	}
}
