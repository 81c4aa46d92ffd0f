/*
 * Shows one of 27 hat models at a time and records which hat the player has chosen. setup turns
 * the stored staticV.hairNumber into a state index from 1 to 27, shows the matching model and sets
 * its display name. cycle takes that state and checks the hat's unlock condition, which is a rank
 * for states 1–23 or a special counter for states 24–27. If the hat is unlocked, cycle writes it
 * back to staticV.hairNumber; if not, it sets showlocked and unlockedAt or eggstate and keeps the
 * earlier hairNumber. In both cases the model is shown and hairNumber is saved to PlayerPrefs
 * under "HAIRNUMBER".
 */
using UnityEngine;

[System.Serializable]
public class HatSelection : MonoBehaviour {
	
	/// <summary>
	/// True when the hat most recently shown by cycle is not yet available; setup resets it to
	/// false.
	/// </summary>
	public bool	showlocked = false;
	
	/// <summary>
	/// Rank required by the shown hat, written only on the locked path of states 1–23; otherwise it
	/// keeps whatever value it last had.
	/// </summary>
	public int unlockedAt = 1;
	
	public tabPages PageTabs;
	
	/// <summary>
	/// Hat models in the same order as state values 1 to 27, from none at 1 to trex at 27; hide
	/// dereferences every one, so each must be assigned.
	/// </summary>
	public GameObject none;
    public GameObject paper;
    public GameObject rayman;
    public GameObject rasta;
    public GameObject party;
    public GameObject santa;
    public GameObject pumpkin;
    public GameObject goku;
    public GameObject viking;
    public GameObject rabbit;
    public GameObject green;
    public GameObject blue;
    public GameObject witch;
    public GameObject bat;
    public GameObject top;
    public GameObject mario;
    public GameObject anime;
    public GameObject storm;
    public GameObject link;
    public GameObject crab;
    public GameObject skyrim;
    public GameObject ironclosed;
    public GameObject ironopen;
    public GameObject egg; 
    public GameObject tank;
    public GameObject spino;   
    public GameObject trex;     

    public GUISkin blankSkin;
    public GUISkin lockedSkin;
    public GUISkin arrowRSkin;
    public GUISkin arrowLSkin;
    
    /// <summary>
    /// Display name of the hat currently shown, set by both setup and cycle.
    /// </summary>
    public string skinName = "";
	
	/// <summary>
	/// Index of the shown hat, 1 to 27; cycle acts on whatever value is here when called, and a
	/// value outside 1–27 matches no branch, so only the PlayerPrefs save runs.
	/// </summary>
	public int state;
	
	/// <summary>
	/// Set to 1–4 by the locked paths of states 24–27 to mark which special condition is unmet;
	/// nothing in this class sets it back to 0, so it keeps the last value set.
	/// </summary>
	public int eggstate=0;
	
	// Use this for initialization
	public virtual void Start () {
		setup();
		this.cycle();
	}
	
	/// <summary>
	/// Every branch is a separate if, but together they cover each possible value without overlap,
	/// so exactly one runs. For example, hairNumber 0 or 30 gives state 1 "None", and hairNumber 12
	/// gives state 12 "Blue Mohawk". No lock check happens here.
	/// </summary>
	public virtual void setup(){
		// Clears every model before one is activated below, so only a single hat stays visible.
		this.hide();
		showlocked=false;
		// Out-of-range values fall back to the "None" hat, which keeps state inside 1–27 for
		// cycle.
		if(staticV.hairNumber <= 1 ||staticV.hairNumber == null || staticV.hairNumber >= 28){
			this.none.gameObject.SetActive(true);
			state=1;
			skinName="None";
		}
		if( staticV.hairNumber == 2 ){
			this.paper.gameObject.SetActive(true);
			state=2;
			skinName="Paper Bag";
		}
		if( staticV.hairNumber == 3 ){
			this.rayman.gameObject.SetActive(true);
			state=3;
			skinName="Rayman";
		}
		if( staticV.hairNumber == 4 ){
			this.rasta.gameObject.SetActive(true);
			state=4;
			skinName="Rasta";
		}
		if( staticV.hairNumber == 5 ){
			this.party.gameObject.SetActive(true);
			state=5;
			skinName="Party";
		}
		if( staticV.hairNumber == 6 ){
			this.santa.gameObject.SetActive(true);
			state=6;
			skinName="Santa";
		}
		if( staticV.hairNumber == 7 ){
			this.pumpkin.gameObject.SetActive(true);
			state=7;
			skinName="Pumpkin";
		}
		if( staticV.hairNumber == 8 ){
			this.goku.gameObject.SetActive(true);
			state=8;
			skinName="Goku";
		}
		if( staticV.hairNumber == 9 ){
			this.viking.gameObject.SetActive(true);
			state=9;
			skinName="Viking";
		}
		if( staticV.hairNumber == 10 ){
			this.rabbit.gameObject.SetActive(true);
			state=10;
			skinName="Rabbit Ears";
		}
		if( staticV.hairNumber == 11 ){
			this.green.gameObject.SetActive(true);
			state=11;
			skinName="Green Mohawk";
		}
		if( staticV.hairNumber == 12 ){
			this.blue.gameObject.SetActive(true);
			state=12;
			skinName="Blue Mohawk";
		}
		if( staticV.hairNumber == 13 ){
			this.witch.gameObject.SetActive(true);
			state=13;
			skinName="Witch";
		}
		if( staticV.hairNumber == 14 ){
			this.bat.gameObject.SetActive(true);
			state=14;
			skinName="Bat";
		}
		if( staticV.hairNumber == 15 ){
			this.top.gameObject.SetActive(true);
			state=15;
			skinName="Tophat";
		}
		if( staticV.hairNumber == 16 ){
			this.mario.gameObject.SetActive(true);
			state=16;
			skinName="Mario";
		}
		if( staticV.hairNumber == 17 ){
			this.anime.gameObject.SetActive(true);
			state=17;
			skinName="Blue Anime";
		}
		if( staticV.hairNumber == 18 ){
			this.storm.gameObject.SetActive(true);
			state=18;
			skinName="StormTrooper";
		}
		if( staticV.hairNumber == 19 ){
			this.link.gameObject.SetActive(true);
			state=19;
			skinName="Link";
		}	
		if( staticV.hairNumber == 20 ){
			this.crab.gameObject.SetActive(true);
			state=20;
			skinName="Headcrab";
		}
		if( staticV.hairNumber == 21 ){
			this.skyrim.gameObject.SetActive(true);
			state=21;
			skinName="Skyrim";
		}
		if( staticV.hairNumber == 22 ){
			this.ironclosed.gameObject.SetActive(true);
			state=22;
			skinName="Ironman Closed";
		}
		if( staticV.hairNumber == 23 ){
			this.ironopen.gameObject.SetActive(true);
			state=23;
			skinName="Ironman Open";
		}
		if( staticV.hairNumber == 24 ){
			this.egg.gameObject.SetActive(true);
			state=24;
			skinName="Egg Head";
		}
		if( staticV.hairNumber == 25 ){
			this.tank.gameObject.SetActive(true);
			state=25;
			skinName="Tank'ceratops";
		}
		if( staticV.hairNumber == 26 ){
			this.spino.gameObject.SetActive(true);
			state=26;
			skinName="Spinosaurus";
		}
		if( staticV.hairNumber == 27 ){
			this.trex.gameObject.SetActive(true);
			state=27;
			skinName="Tyrannosaurus";
		}
    }
	
	/// <summary>
	/// For the current state this hides all models, sets the name and tests the unlock condition,
	/// then shows the model whether or not it is locked. Only the unlocked path changes
	/// staticV.hairNumber, so moving to a locked hat displays it but leaves the earlier selection
	/// stored. Example: with staticV.rank 3, state 5 (Party, needs rank 4) sets unlockedAt to 4 and
	/// showlocked to true, and hairNumber keeps its previous value.
	/// </summary>
	public virtual void cycle() {		
        if (state == 1) {
			this.hide();
			skinName="None";
			// For states 1–23 the number compared against staticV.rank is the same one stored in
			// unlockedAt on the locked path.
			if(staticV.rank >= 1){
				showlocked=false;
				staticV.hairNumber=1;
			}else{
				unlockedAt=1;
				showlocked=true;
			}
        	this.none.gameObject.SetActive(true);
        }else if (state == 2) {
			this.hide();
			skinName="Paper Bag";
			if(staticV.rank >= 1){
				showlocked=false;
				staticV.hairNumber=2;
			}else{
				unlockedAt=1;
				showlocked=true;
			}
        	this.paper.gameObject.SetActive(true);
        }else if (state == 3) {
			this.hide();
			skinName="Rayman";
			if(staticV.rank >= 2){
				showlocked=false;
				staticV.hairNumber=3;
			}else{
				unlockedAt=2;
				showlocked=true;
			}
        	this.rayman.gameObject.SetActive(true);
        }else if (state == 4) {
			this.hide();
			skinName="Rasta";
			if(staticV.rank >= 2){
				showlocked=false;
				staticV.hairNumber=4;
			}else{
				unlockedAt=2;
				showlocked=true;
			}
        	this.rasta.gameObject.SetActive(true);
        }else if (state == 5) {
			this.hide();
			skinName="Party";
			if(staticV.rank >= 4){
				showlocked=false;
				staticV.hairNumber=5;
			}else{
				unlockedAt=4;
				showlocked=true;
			}
        	this.party.gameObject.SetActive(true);
        }else if (state == 6) {
			this.hide();
			skinName="Santa";
			if(staticV.rank >= 5){
				showlocked=false;
				staticV.hairNumber=6;
			}else{
				unlockedAt=5;
				showlocked=true;
			}
        	this.santa.gameObject.SetActive(true);
        }else if (state == 7) {
        	this.hide();
        	skinName="Pumpkin";
        	if(staticV.rank >= 6){
				showlocked=false;
				staticV.hairNumber=7;
			}else{
				unlockedAt=6;
				showlocked=true;
			}
        	this.pumpkin.gameObject.SetActive(true);
        }else if (state == 8) {
			this.hide();
			skinName="Goku";
			if(staticV.rank >= 7){
				showlocked=false;
				staticV.hairNumber=8;
			}else{
				unlockedAt=7;
				showlocked=true;
			}
        	this.goku.gameObject.SetActive(true);
        }else if (state == 9) {
			this.hide();
			skinName="Viking";
			if(staticV.rank >= 8){
				showlocked=false;
				staticV.hairNumber=9;
			}else{
				unlockedAt=8;
				showlocked=true;
			}
        	this.viking.gameObject.SetActive(true);
        }else if (state == 10) {
			this.hide();
			skinName="Rabbit Ears";
			if(staticV.rank >= 9){
				showlocked=false;
				staticV.hairNumber=10;
			}else{
				unlockedAt=9;
				showlocked=true;
			}
        	this.rabbit.gameObject.SetActive(true);
        }else if (state == 11) {
			this.hide();
			skinName="Green Mohawk";
			// From this state on the required rank climbs in larger steps: 15, 17, 20, 23, 26, 30,
			// 34, 38, 42, 46, 50, 52 and 55 for state 23.
			if(staticV.rank >= 15){
				showlocked=false;
				staticV.hairNumber=11;
			}else{
				unlockedAt=15;
				showlocked=true;
			}
        	this.green.gameObject.SetActive(true);
        }else if (state == 12) {
			this.hide();
			skinName="Blue Mohawk";
			if(staticV.rank >= 17){
				showlocked=false;
				staticV.hairNumber=12;
			}else{
				unlockedAt=17;
				showlocked=true;
			}
        	this.blue.gameObject.SetActive(true);
        }else if (state == 13) {
			this.hide();
			skinName="Witch";
			if(staticV.rank >= 20){
				showlocked=false;
				staticV.hairNumber=13;
			}else{
				unlockedAt=20;
				showlocked=true;
			}
        	this.witch.gameObject.SetActive(true);
        }else if (state == 14) {
			this.hide();
			skinName="Bat";
			if(staticV.rank >= 23){
				showlocked=false;
				staticV.hairNumber=14;
			}else{
				unlockedAt=23;
				showlocked=true;
			}
        	this.bat.gameObject.SetActive(true);
        }else if (state == 15) {
			this.hide();
			skinName="TopHat";
			if(staticV.rank >= 26){
				showlocked=false;
				staticV.hairNumber=15;
			}else{
				unlockedAt=26;
				showlocked=true;
			}
        	this.top.gameObject.SetActive(true);
        }else if (state == 16) {
			this.hide();
			skinName="Mario";
			if(staticV.rank >= 30){
				showlocked=false;
				staticV.hairNumber=16;
			}else{
				unlockedAt=30;
				showlocked=true;
			}
        	this.mario.gameObject.SetActive(true);
        }else if (state == 17) {
			this.hide();
			skinName="Blue Anime";
			if(staticV.rank >= 34){
				showlocked=false;
				staticV.hairNumber=17;
			}else{
				unlockedAt=34;
				showlocked=true;
			}
        	this.anime.gameObject.SetActive(true);
        }else if (state == 18) {
        	this.hide();
        	skinName="StormTrooper";
        	if(staticV.rank >= 38){
				showlocked=false;
				staticV.hairNumber=18;
			}else{
				unlockedAt=38;
				showlocked=true;
			}
        	this.storm.gameObject.SetActive(true);
        }else if (state == 19) {
			this.hide();
			skinName="Link";
			if(staticV.rank >= 42){
				showlocked=false;
				staticV.hairNumber=19;
			}else{
				unlockedAt=42;
				showlocked=true;
			}
        	this.link.gameObject.SetActive(true);
        }else if (state == 20) {
			this.hide();
			skinName="Headcrab";
			if(staticV.rank >= 46){
				showlocked=false;
				staticV.hairNumber=20;
			}else{
				unlockedAt=46;
				showlocked=true;
			}
        	this.crab.gameObject.SetActive(true);
        }else if (state == 21) {
			this.hide();
			skinName="Skyrim";
			if(staticV.rank >= 50){
				showlocked=false;
				staticV.hairNumber=21;
			}else{
				unlockedAt=50;
				showlocked=true;
			}
        	this.skyrim.gameObject.SetActive(true);
        }else if (state == 22) {
			this.hide();
			skinName="Ironman Closed";
			if(staticV.rank >= 52){
				showlocked=false;
				staticV.hairNumber=22;
			}else{
				unlockedAt=52;
				showlocked=true;
			}
        	this.ironclosed.gameObject.SetActive(true);
        }else if (state == 23) {
			this.hide();
			skinName="Ironman Open";
			if(staticV.rank >= 55){
				showlocked=false;
				staticV.hairNumber=23;
			}else{
				unlockedAt=55;
				showlocked=true;
			}
        	this.ironopen.gameObject.SetActive(true);
        }else if (state == 24){
			this.hide();
			
			skinName="Egg Head";
			// States 24–27 do not use rank. Instead easterEggFound must equal 1, and the three
			// boss-kill counters must reach 15, 25 and 20. Their locked paths set eggstate to 1–4
			// and leave unlockedAt untouched.
			if(staticV.easterEggFound==1){
				showlocked=false;
				staticV.hairNumber=24;
			}else{
				eggstate=1;
				showlocked=true;
			}	
			this.egg.gameObject.SetActive(true);
		}else if (state == 25){
			this.hide();
			
			skinName="Tank'ceratops";
			// Example: with BossesKilledTank at 14 the hat stays locked and eggstate becomes 2; at
			// 15 it unlocks and hairNumber becomes 25.
			if(staticV.BossesKilledTank >= 15){
				showlocked=false;
				staticV.hairNumber=25;
			}else{
				eggstate=2;
				showlocked=true;
			}	
			this.tank.gameObject.SetActive(true);
		}else if (state == 26){
			this.hide();
			
			skinName="Spinosaurus";
			if(staticV.BossesKilledSpino >= 25){
				showlocked=false;
				staticV.hairNumber=26;
			}else{
				eggstate=3;
				showlocked=true;
			}	
			this.spino.gameObject.SetActive(true);
		}else if (state == 27){
			this.hide();
			
			skinName="Tyrannosaurus";
			if(staticV.BossesKilledTrex >= 20){
				showlocked=false;
				staticV.hairNumber=27;
			}else{
				eggstate=4;
				showlocked=true;
			}	
			this.trex.gameObject.SetActive(true);
		}
        
        // Runs after every branch, including when state matched none of them. The saved value is
        // the last unlocked choice, which is not always the hat on screen.
        PlayerPrefs.SetInt("HAIRNUMBER",staticV.hairNumber);
    }
	
	/// <summary>
	/// Called by setup and cycle before they activate a single model, which keeps at most one hat
	/// visible at a time.
	/// </summary>
	public virtual void hide () {
		none.gameObject.SetActive(false);
		paper.gameObject.SetActive(false);
		rayman.gameObject.SetActive(false);
		rasta.gameObject.SetActive(false);
		party.gameObject.SetActive(false);
		santa.gameObject.SetActive(false);
		pumpkin.gameObject.SetActive(false);
		goku.gameObject.SetActive(false);
		viking.gameObject.SetActive(false);
		rabbit.gameObject.SetActive(false);
		green.gameObject.SetActive(false);
		blue.gameObject.SetActive(false);
		witch.gameObject.SetActive(false);
		bat.gameObject.SetActive(false);
		top.gameObject.SetActive(false);
		mario.gameObject.SetActive(false);
		anime.gameObject.SetActive(false);
		storm.gameObject.SetActive(false);
		link.gameObject.SetActive(false);
		crab.gameObject.SetActive(false);
		skyrim.gameObject.SetActive(false);
		ironclosed.gameObject.SetActive(false);
		ironopen.gameObject.SetActive(false);
		egg.gameObject.SetActive(false);
		tank.gameObject.SetActive(false);
		spino.gameObject.SetActive(false);
		trex.gameObject.SetActive(false);
	}
		
}
