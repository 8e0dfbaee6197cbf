/*
 * Runs a single-scene table tennis game with its own ball model. FixedUpdate moves the ball step
 * by step and checks for net, floor and table contacts, and each contact either changes the score
 * or opens a chance to return the ball. On a legal bounce, zatrzymaj freezes the ball (sun false)
 * and places the racket. The player then drags and releases a touch in Update, or losuj searches
 * for a computer shot; both paths run przedOdbiciem and then odbij, which sets the new velocity
 * and spin and unfreezes the ball. OnGUI draws the score bar, an end-of-game screen and a settings
 * screen chosen by przerywnik, and PlayerPrefs keeps settings, presets, game counters and the
 * racket angle wys between calls.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System;
using System.Linq;

/// <summary>
/// The negative-x half belongs to Player A and the positive-x half to Player B or the computer. The
/// net is the plane x = 0, and the table top is the height band 60..78 for |x| &lt; 138.
/// </summary>
public class Tenis : MonoBehaviour {
	#region pola
	/// <summary>
	/// Rally state: serw or serw2 while a serve from the negative or positive side has not yet
	/// bounced on its own half, and stolA or stolB after a bounce on the negative or positive half.
	/// The floor and table handlers award points from it.
	/// </summary>
	private Stany stan = Stany.serw;
	/// <summary>
	/// Message drawn on the end-of-game screen; exit and the settings buttons also overwrite it.
	/// </summary>
	private string napis = string.Empty, linkObrazek, linkGra = string.Empty;
	
    public Camera cam;
	public GameObject pilka, rakietka,cienP, cienPal, prawa, lewa, swiatlo, linia, stol, stolP;
	public AudioClip wStol, wStol2, wRak, wRak1, wRak2, wSiata, wSiata2, wKant;
	private Texture2D white, lewoprawo, lewoprawo2, lp, GP, maGra;
	/// <summary>
	/// Copy of the ball left where the last point ended and tinted by who won it; odbij moves it
	/// below the floor at y = -10.
	/// </summary>
	private GameObject stary;
	private Rect topBar,sideButton,r3;
	private WaitForSeconds wfs;
    private Color targetColor;
	private GUIStyle mojstyl = new GUIStyle();
	/// <summary>
	/// dots holds the 20 trail cubes that FixedUpdate cycles; kolory is the pool of target colours
	/// for the waiting ball.
	/// </summary>
	private ArrayList dots = new ArrayList(), kolory = new ArrayList();
	/// <summary>
	/// v is the ball velocity per step, rot its spin, akt the current position and pop the previous
	/// one, n the racket face normal, touch the tap projected onto the z = 0 plane, and fr and to
	/// the start and end of a swing.
	/// </summary>
	private Vector3 rot = Vector3.zero, v = Vector2.zero, pop, popp, n, touch, racketTry,
	                akt, vPilki, windUp, fr, to, rr;
	/// <summary>
	/// gravity, opor (drag that grows with speed) and oporS (drag as a fixed fraction) are derived
	/// from grav, resis and resistance. Touches are allowed from one second after czasWin, and the
	/// net code also uses czasWin as scratch.
	/// </summary>
	private float kat, czasOdbicia, moc, sunF, poleY, pole, czasWin, czas = 0f, swingProgress, czasB = float.PositiveInfinity,
	              gravity = 1.03f, opor = 0.0015f, oporS = 0.0011f, stosunek = 0.25f, czasSet, czasPaluch;
	/// <summary>
	/// Settings buttons keep timescale, grav, resistance and resis in 1..19 and difficulty in 1..9.
	/// comp 0..3 picks a computer style, 4 draws a style per return and 5 means two human players.
	/// przerywnik is 0 in play, 1 on the end-of-game screen and anything else on settings.
	/// </summary>
	private int difficulty = 1, timescale = 10, i, j, punktyA, punktyB, roznica,
                grav=10, resistance=10, resis=10, comp, przerywnik, wylosowano;
    /// <summary>
    /// Static, so the same ad object is shared by every instance and survives scene reloads.
    /// </summary>
    private static InterstitialAd interstitial;
	/// <summary>
	/// While sun is true FixedUpdate moves the ball; while false the ball is frozen for a serve or
	/// a swing. gornyBut marks a touch taken by a GUI button so its release does not swing, and
	/// kant and siata record an edge or net contact since the last hit.
	/// </summary>
	private bool sun = true, stronaL = true, jest, showDots = true, bFirstShot, kant, gornyBut, siata, keepWaiting, czyB;
	#endregion
    /// <summary>
    /// Creates the shared interstitial only once, but asks it to load a new ad on every call;
    /// ShowInterstitial calls this again after discarding an ad that never loaded.
    /// </summary>
    private void RequestInterstitial()
    {
        string ad = "YOUR_AD_UNIT_ID";
        // Create an interstitial.
        if (interstitial == null)
        {
            interstitial = new InterstitialAd(ad);
        }
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }
   
    void Awake () {
        timescale = PlayerPrefs.GetInt("timescale", 10);
        // This value is replaced at the end of Awake, after ustawienieF has set timescale from the
        // active preset.
        Time.fixedDeltaTime = 0.023f * Mathf.Pow(1.04f, timescale - 10);

        difficulty = PlayerPrefs.GetInt("difficulty", 1);

        // Loads the active preset, which overwrites grav, resistance, resis and timescale
        // (including the timescale just read); it must run before the coefficients below are
        // derived.
        this.ustawienieF(PlayerPrefs.GetInt("ustawienie", 0));
        // Each setting scales its coefficient geometrically around the default 10: grav 15 gives
        // gravity 1.03 · 1.03^5 ≈ 1.19, and resistance 19 gives oporS 0.0011 · 1.208^9 ≈ 0.0060.
        this.gravity = 1.03f * Mathf.Pow(1.03f, (grav - 10));
        this.opor = 0.0015f * Mathf.Pow(1.045f, (resis - 10));
        this.oporS = 0.0011f * Mathf.Pow(1.208f, (resistance - 10));

        kolory.Add(Color.green);
        kolory.Add(Color.blue);
        kolory.Add(Color.magenta);
        kolory.Add(Color.red);
        kolory.Add(Color.yellow);
        showDots = PlayerPrefs.GetInt("showDots", 1) == 1;

        stronaL = PlayerPrefs.GetInt("stronaL", 1) == 1;

        wfs = new WaitForSeconds(0.03f);
        // The ball is moved below the floor before it is cloned, so the stary marker starts out of
        // sight.
        pilka.transform.position = Vector3.down * 10;
        stary = (GameObject)Instantiate(pilka);
        GameObject punkt;
        linia.GetComponent<Renderer>().material.color = Color.white;
        pilka.GetComponent<Renderer>().material.color = Color.white;
        // Twenty cube primitives form the trail that FixedUpdate cycles when showDots is on.
        for (i = 0; i < 20; i++)
        {
            punkt = GameObject.CreatePrimitive(PrimitiveType.Cube);
            punkt.GetComponent<Renderer>().material.color = Color.yellow;
            dots.Add(punkt);
        }
		// This sets the step length: 0.023 s at timescale 10, shorter by 4% per step above that,
		// so timescale 15 gives 0.023 / 1.04^5 ≈ 0.0189 s. The ball moves a fixed amount per
		// FixedUpdate, so a shorter step plays faster.
		Time.fixedDeltaTime = 0.023f * Mathf.Pow(1.04f, 10 - timescale);
		white = Resources.Load("WhiteTexture") as Texture2D;
		GP = Resources.Load("GP") as Texture2D;
		lewoprawo = Resources.Load("lewoprawo") as Texture2D;
		// lewoprawo2 is a horizontally mirrored copy of the side-switch icon, used when the camera
		// sits on the positive-z side.
		lewoprawo2 = new Texture2D(lewoprawo.width,lewoprawo.width);
		for(i = 0; i < lewoprawo.width;i++){
			for(j = 0; j < lewoprawo.height ;j++){
				lewoprawo2.SetPixel(i,j,lewoprawo.GetPixel(lewoprawo.width-i-1,j));
			}
		}
		lewoprawo2.Apply();
		roznica = PlayerPrefs.GetInt("roznica",30);

        // serwis always awards a point, so after it places the ball for the first serve the scores
        // are set back to zero two lines below.
        serwis(false, false);
        n = Vector3.right + Vector3.up * 0.5f;
        punktyA = punktyB = 0;
        ustawStrone(stronaL);

        RequestInterstitial();
    }
	// Use this for initialization
	void Start () {
		topBar = new Rect(0,0, Screen.width*0.99f, Screen.height*0.11f);
		// Square button 8% of the screen width wide, at the bottom centre. These rects are
		// computed only once, in Start.
		sideButton = new Rect(Screen.width*0.46f, Screen.height-0.08f*Screen.width, 0.08f*Screen.width, 0.08f*Screen.width);
		r3 = new Rect(Screen.height*0.02f, -Screen.height*0.02f, Screen.height*0.15f, Screen.height*0.15f);
	}
	/// <summary>
	/// true quits the application; false opens the settings screen by setting przerywnik to 2.
	/// </summary>
	private void exit(bool strona){
		if ( strona ) {
			Application.Quit();
		} else {
            napis = "Close Settings";
            przerywnik = 2;
		}
	}
	void OnGUI(){
		if(przerywnik == 0){
			GUI.color = Color.white;
			GUI.skin.label.fontSize = Screen.width/30;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			// The Menu key opens settings.
			if(Input.GetKeyDown(KeyCode.Menu))
				exit(false);
			// The bar reads from the viewer's side: with the camera at positive z, B's score comes
			// first. comp 5 labels the opponent Player B; any other value shows the computer style
			// number.
			if(GUI.Button(topBar, (cam.transform.position.z > 0 ? (comp == 5 ? "Player B      " + punktyB + " : " + punktyA + "      Player A" : comp + " Comp      " + punktyB + " : " + punktyA+ "      Player A") : ("Player A      "+ punktyA+" : "+ punktyB + (comp == 5 ? "      Player B" : "      Comp " + comp) )) ,GUI.skin.label)){
                this.gornyBut = true;
				// The tap's x picks the action. The outer 15% on each side either quits or opens
				// settings depending on the camera side, matching where the Q. and S. labels are
				// aligned below; the middle cycles comp through 0..5.
				if(Input.mousePosition.x < Screen.width * 0.15f)
					exit(cam.transform.position.z > 0);
				else if(Input.mousePosition.x > Screen.width * 0.15f && Input.mousePosition.x < Screen.width * 0.85f){
					comp = (comp+1)%6;
				}else{
					exit(cam.transform.position.z < 0);
				}
			}
			GUI.skin.label.alignment = cam.transform.position.z < 0 ? TextAnchor.MiddleRight : TextAnchor.MiddleLeft;
			GUI.Label(topBar," Q. ");
			GUI.skin.label.alignment = cam.transform.position.z < 0 ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;
			GUI.Label(topBar," S.");
			// Switches the view to the other end of the table.
			if(GUI.Button(sideButton,lp,GUI.skin.label))
				ustawStrone(cam.transform.position.z > 0);
		}else{
			GUI.color = Color.black;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),white);
			GUI.color = Color.white;
			GUI.skin.label.fontSize = Screen.width/30;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.color =Color.white;
            // The rating prompt takes the place of the end and settings screens after more than
            // four finished games while gi is below 6000. Either of its buttons adds 6000 to gi,
            // so it is not shown again.
            if (PlayerPrefs.GetInt("gi", 0) < 6000 && Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefs.GetInt("gier",0) > 4)
            {
                // promptFrame records the first frame the prompt was drawn, and clicks within 40
                // frames of it are ignored.
                if (this.promptFrame < 1)
                    this.promptFrame = Time.frameCount;
                GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                GUI.skin.label.fontSize = (int)((Mathf.Min(Screen.width, Screen.height)) * 0.1f);
                GUI.color = Color.black;
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), white);
                GUI.color = Color.white;
                if (GUI.Button(new Rect(0, 0, Mathf.Min(Screen.width, Screen.height), Mathf.Min(Screen.width, Screen.height)), Resources.Load("pele3") as Texture2D, GUI.skin.label) && Time.frameCount > this.promptFrame + 40)
                {
                    PlayerPrefs.SetInt("gi", PlayerPrefs.GetInt("gi", 0) + 6000);
                    Application.OpenURL("market://details?id=com.MelmeVia.tableTennis");
                }

                // Landscape puts the text to the right of the square image; portrait puts it
                // below.
                if (Screen.width > Screen.height)
                {
                    GUI.Label(new Rect(Screen.height, 0, Screen.width - Screen.height, Screen.height), "DO YOU ENJOY THIS GAME?" + "\n\n<-- OPEN!!!\n\n");
                    GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                    GUI.skin.label.fontSize = (int)((Mathf.Min(Screen.width, Screen.height)) * 0.07f);
                    GUI.color = Color.red;
                    if (GUI.Button(new Rect(Screen.height, Screen.height * 0.93f, Screen.width - Screen.height, Screen.height * 0.07f), "CLOSE", GUI.skin.label) && Time.frameCount > this.promptFrame + 40)
                    {
                        PlayerPrefs.SetInt("gi", PlayerPrefs.GetInt("gi", 0) + 6000);
                    }
                }
                else
                {
                    GUI.skin.label.alignment = TextAnchor.UpperCenter;
                    GUI.skin.label.fontSize = (int)((Mathf.Min(Screen.width, Screen.height)) * 0.09f);
                    GUI.Label(new Rect(0, Screen.width, Screen.width, Screen.height - Screen.width), "^ OPEN" + "\n\n" + "DO YOU ENJOY THIS GAME?");
                    GUI.skin.label.fontSize = (int)((Mathf.Min(Screen.width, Screen.height)) * 0.06f);
                    GUI.color = Color.red;
                    if (GUI.Button(new Rect(0, Screen.height * 0.95f, Screen.width, Screen.height * 0.05f), "CLOSE", GUI.skin.label) && Time.frameCount > this.promptFrame + 40)
                    {
                        PlayerPrefs.SetInt("gi", PlayerPrefs.GetInt("gi", 0) + 6000);
                    }
                }
                GUI.color = Color.white;
            }
			else if(przerywnik == 1){
				// End-of-game screen: a share button at the top, the result in napis on the left
				// half, and play again on the right half.
				GUI.skin.label.fontSize = Screen.height/28;
				GUI.skin.label.alignment = TextAnchor.MiddleRight;
				GUI.Label(new Rect(0, 0, Screen.width*0.42f, Screen.width*0.11f),"Make a gift");
				GUI.skin.label.alignment = TextAnchor.MiddleLeft;
				GUI.Label(new Rect(Screen.width*0.58f, 0, Screen.width*0.44f, Screen.width*0.11f),"share this app.");
				// Builds an Android ACTION_SEND intent with plain text and starts it through the
				// current Unity activity, using the Android Java bridge.
				if(GUI.Button(new Rect(Screen.width*0.5f+Mathf.Max(Screen.height,Screen.width)*-0.0625f,0,Mathf.Max(Screen.height,Screen.width)*0.125f,Mathf.Max(Screen.height,Screen.width)*0.125f), Resources.Load("pele3") as Texture2D,GUI.skin.label)){
					AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
					AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
					intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
					intentObject.Call<AndroidJavaObject> ("putExtra",intentClass.GetStatic<string> ("EXTRA_TEXT"),"https://play.google.com/store/apps/details?id=com.MelmeVia.tableTennis");
					
					intentObject.Call<AndroidJavaObject>("setType", "text/plain");
					AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
					currentActivity.Call ("startActivity", intentObject);
				}
				GUI.skin.label.fontSize = Screen.height/22;
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				GUI.Label(new Rect(0, 0, Screen.width*0.5f, Screen.height),napis);
				// Setting czasWin to now makes Update ignore touches for the next second, so the
				// tap that leaves this screen does not move the racket.
				if(Input.GetKeyDown(KeyCode.Escape) || GUI.Button(new Rect(Screen.width*0.5f, 0, Screen.width*0.5f, Screen.height),"PLAY\nAGAIN",GUI.skin.label)){
					czasWin = Time.time;
					przerywnik = 0;
				}
			}else{
				GUI.skin.label.alignment = TextAnchor.LowerCenter;
				// Gravity and drag are derived again only here and in Awake, so their changes take
				// effect when settings close. Custom 1 and Custom 2 also save the values under
				// their own keys.
				if(Input.GetKeyDown(KeyCode.Escape) || GUI.Button(new Rect(0, Screen.height*0f, Screen.width, Screen.height*0.15f), "Close Settings")){
					przerywnik = 0;
					this.gravity = 1.03f * Mathf.Pow(1.03f, (grav - 10));
					this.opor = 0.0015f * Mathf.Pow(1.045f, (resis - 10));
					this.oporS = 0.0011f * Mathf.Pow(1.208f, (resistance - 10));
					#region zapisz zmiany
					if(PlayerPrefs.GetInt("ustawienie", 0) == 2){
						PlayerPrefs.SetInt("grav",grav);
						PlayerPrefs.SetInt("resistance",resistance);
						PlayerPrefs.SetInt("resis",resis);
					}else if(PlayerPrefs.GetInt("ustawienie", 0) == 3){
						PlayerPrefs.SetInt("grav2",grav);
						PlayerPrefs.SetInt("resistance2",resistance);
						PlayerPrefs.SetInt("resis2",resis);
						PlayerPrefs.SetInt("timescale2",timescale);
					}
					#endregion
				}
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				// The right half of a row raises the value and the left half lowers it, both
				// wrapping: timescale % 19 + 1 takes 19 to 1, and (timescale + 17) % 19 + 1 takes
				// 10 to 9 and 1 to 19.
				if(GUI.Button(new Rect(0, Screen.height*0.19f, Screen.width, Screen.height*0.1f), "+ Timescale:" + timescale + " -", GUI.skin.label)){
					czasSet = Time.time;
					if(Input.mousePosition.x > 0.5f*Screen.width)
						timescale = timescale % 19 + 1;
					else
						timescale = (timescale + 17) % 19 + 1;
					// Timescale is the only setting applied at once, by resetting the physics
					// step.
					Time.fixedDeltaTime = 0.023f * Mathf.Pow(1.04f, 10 - timescale);
					PlayerPrefs.SetInt("timescale",timescale);
					napis = "Time " + timescale;
				}
				if(GUI.Button(new Rect(0, Screen.height*0.3f, Screen.width, Screen.height*0.1f), "+ Difficulty:" + difficulty + " -", GUI.skin.label)){
					czasSet = Time.time;
					if(Input.mousePosition.x > 0.5f*Screen.width)
						difficulty = difficulty % 9 + 1;
					else
						difficulty = (difficulty + 7) % 9 + 1;
					PlayerPrefs.SetInt("difficulty",difficulty);
					napis = "Difficulty " + difficulty;
				}
				if(GUI.Button(new Rect(0, Screen.height*0.41f, Screen.width, Screen.height*0.1f), "+ Gravity:" + grav + " -", GUI.skin.label)){
					czasSet = Time.time;
					if(Input.mousePosition.x > 0.5f*Screen.width)
						grav = grav % 19 + 1;
					else
						grav = (grav + 17) % 19 + 1;
					napis = "Gravity " + grav;
				}
				if(GUI.Button(new Rect(0, Screen.height*0.52f, Screen.width, Screen.height*0.1f), "+ 1.Resistance:" + resistance + " -", GUI.skin.label)){
					czasSet = Time.time;
					if(Input.mousePosition.x > 0.5f*Screen.width)
						resistance = resistance % 19 + 1;
					else
						resistance = (resistance + 17) % 19 + 1;
					napis = "Resistance " + resistance;
				}
				if(GUI.Button(new Rect(0, Screen.height*0.63f, Screen.width, Screen.height*0.1f), "+ 2.Resistance:" + resis + " -", GUI.skin.label)){
					czasSet = Time.time;
					if(Input.mousePosition.x > 0.5f*Screen.width)
						resis = resis % 19 + 1;
					else
						resis = (resis + 17) % 19 + 1;
					napis = "Resistance " + resis;
				}
				if(GUI.Button(new Rect(0, Screen.height*0.74f, Screen.width, Screen.height*0.1f), "+ Show dots:" + (showDots?"1":"0") + " -", GUI.skin.label)){
					czasSet = Time.time;
					showDots = !showDots;
					napis = "Show Dots " + (showDots?"1":"0");
					// Moving every cube to y = -100 removes any leftover trail from view.
					for(i = 0; i < dots.Count; i++)
						((GameObject)dots[i]).transform.position = Vector3.down * 100;
					PlayerPrefs.SetInt("showDots", showDots ? 1 : 0);
				}

				GUI.skin.button.fontSize = (int)(GUI.skin.label.fontSize*0.8f);
				
				// The active preset's button is tinted green.
				GUI.color = (PlayerPrefs.GetInt("ustawienie", 0) == 0 ? Color.green : Color.white);

				if(GUI.Button(new Rect(0,Screen.height - (Screen.height * 0.33f - Screen.width * 0.125f),Screen.width * 0.25f,Screen.height * 0.33f - Screen.width * 0.125f), "Default 1")){
					// ustawienieF only loads the values into the fields; gravity and drag are
					// derived again on Close Settings, and the physics step only on a timescale
					// press or in Awake.
					this.ustawienieF(0);
				}
				GUI.color = (PlayerPrefs.GetInt("ustawienie", 0) == 1 ? Color.green : Color.white);
				if(GUI.Button(new Rect(Screen.width * 0.25f,Screen.height - (Screen.height * 0.33f - Screen.width * 0.125f),Screen.width * 0.25f,Screen.height * 0.33f - Screen.width * 0.125f), "Default 2")){
					this.ustawienieF(1);
				}
				GUI.color = (PlayerPrefs.GetInt("ustawienie", 0) == 2 ? Color.green : Color.white);
				if(GUI.Button(new Rect(Screen.width * 0.5f,Screen.height - (Screen.height * 0.33f - Screen.width * 0.125f),Screen.width * 0.25f,Screen.height * 0.33f - Screen.width * 0.125f), "Custom 1")){
					this.ustawienieF(2);
				}
				GUI.color = (PlayerPrefs.GetInt("ustawienie", 0) == 3 ? Color.green : Color.white);
				if(GUI.Button(new Rect(Screen.width * 0.75f,Screen.height - (Screen.height * 0.33f - Screen.width * 0.125f),Screen.width * 0.25f,Screen.height * 0.33f - Screen.width * 0.125f), "Custom 2")){
					this.ustawienieF(3);
				}
			}
		}
	}
    /// <summary>
    /// Stores the preset index and fills grav, resistance, resis and timescale: 0 sets all to 10, 1
    /// sets the fixed values 15, 19, 5 and 10, 2 reads the saved keys, and 3 reads the keys ending
    /// in 2, which default to preset 1's values.
    /// </summary>
    private void ustawienieF(int ktore){
        PlayerPrefs.SetInt("ustawienie", ktore);
        if(ktore == 0){
            this.grav = 10;
            this.resistance = 10; this.resis = 10;
            this.timescale = 10;
        }else if(ktore == 1){
            this.grav = 15;
            this.resis = 5;
            this.resistance = 19;
            this.timescale = 10;
        }else if(ktore == 2){
            this.grav = PlayerPrefs.GetInt("grav", 10);
            this.resistance = PlayerPrefs.GetInt("resistance", 10);
            this.resis = PlayerPrefs.GetInt("resis", 10);
            this.timescale = PlayerPrefs.GetInt("timescale", 10);
        }else if(ktore == 3){
            this.grav = PlayerPrefs.GetInt("grav2", 15);
            this.resistance = PlayerPrefs.GetInt("resistance2", 19);
            this.resis = PlayerPrefs.GetInt("resis2", 5);
            this.timescale = PlayerPrefs.GetInt("timescale2", 10);
        }
    }
	void Update () {
		#region punktacja
		if(this.przerywnik == 0){
		// A game ends when a side has more than 10 points and leads by at least 2: 11:9 ends it,
		// 11:10 does not.
		if((this.punktyA>10 && this.punktyA>this.punktyB+1) || 
			(this.punktyB>10 && this.punktyB>this.punktyA+1)){
			// roznica moves by twice the margin in B's favour and is clamped to 0..100; an 11:7
			// win for A lowers it by 8.
			this.roznica += 2 * (this.punktyB-this.punktyA);
			if(this.roznica > 100)
				this.roznica = 100;
			if(this.roznica < 0)
				this.roznica = 0;
			PlayerPrefs.SetInt("roznica",this.roznica);
				if(this.punktyA>10 && this.punktyA>this.punktyB+1)
					this.napis = "(A) wins.\n" + this.punktyA + " : " + this.punktyB;
				else
			this.napis = "(A) loses.\n" + this.punktyA + " : " + this.punktyB;
				this.punktyB = this.punktyA = 0;
                // The ad coroutine starts while the end-of-game screen opens.
                StartCoroutine(ShowInterstitial());
			this.przerywnik = 1;
				PlayerPrefs.SetInt("gier",PlayerPrefs.GetInt("gier",0) + 1);
		}

		if(!sun){
            // Each frame has a 20% chance to pick a new random target colour, and during a serve
            // the ball colour eases 4% per frame toward it.
            if (UnityEngine.Random.value < 0.2f)
                targetColor = (Color)(kolory[(int)(UnityEngine.Random.value * kolory.Count) % kolory.Count]);
			if(stan == Stany.serw)
                pilka.GetComponent<Renderer>().material.color = pilka.GetComponent<Renderer>().material.color * 0.96f
                    + 0.04f * targetColor;
			rakietka.GetComponent<Renderer>().enabled = true;
			// The racket normal is rebuilt from the stored angle wys, measured in half-turns: wys
			// 0 faces +x and wys 0.5 faces straight down.
			n = (Vector3.right* Mathf.Cos((PlayerPrefs.GetFloat("wys",0))*Mathf.PI)
			  + Vector3.up * Mathf.Sin(-(PlayerPrefs.GetFloat("wys",0))*Mathf.PI)).normalized;
			// The camera follows the ball except while the ball is on the positive half against
			// the computer (comp 0..3). Field of view eases toward 26 + 0.077·|x|, for example
			// about 37.6 at x = 150.
			if(comp >= 4 || !(akt.x > 0)){
				cam.fieldOfView = cam.fieldOfView *0.973f + 0.027f * (Mathf.Abs(akt.x) * 0.077f + 26f);
				cam.transform.position = cam.transform.position * (0.973f) + 0.027f*(Vector3.right* pilka.transform.position.x * 0.25f + Vector3.up * cam.transform.position.y + Vector3.forward *cam.transform.position.z);
			}
			if(Input.GetMouseButton(0) && czasWin + 1 < Time.time){
				czasPaluch = Time.time;
                gornyBut = false;
				// Two projections put touch on the z = 0 plane. The first gives a point at depth
				// 100; scaling the depth by cam.z / (cam.z - touch.z) moves along the same ray to
				// where z is zero.
				touch = cam.ScreenToWorldPoint(Vector3.right * Input.mousePosition.x+ Vector3.up * Input.mousePosition.y +
				                                                    Vector3.forward*100);
				touch = cam.ScreenToWorldPoint(Vector3.right * Input.mousePosition.x + Vector3.up * Input.mousePosition.y +
				                                                    Vector3.forward * cam.transform.position.z * 100 / (cam.transform.position.z-this.touch.z));
                // The racket follows only when the touch is more than 25 units from the ball, on
                // the ball's half, and no more than 25 units nearer the net than the ball.
                if ((this.touch - this.pilka.transform.position - 5 * this.n).magnitude > 25 && Mathf.Abs(this.touch.x) + 25 > Mathf.Abs(this.pilka.transform.position.x) &&
                    this.touch.x * this.pilka.transform.position.x > 0)
                {
                    Vector3 pilkaXY = Vector3.right * this.pilka.transform.position.x + Vector3.up * this.pilka.transform.position.y;
                    // The racket sits 60% of the way from the ball to the touch, pulled 15 units
                    // back toward the ball and 5 units behind the face. If the touch is nearer the
                    // net than the ball, the racket keeps the ball's x instead.
                    this.rakietka.transform.position = pilkaXY + 0.6f * (this.touch - pilkaXY) - (this.touch - pilkaXY).normalized * 15 - 5 * this.n;
                    this.rakietka.transform.position = Mathf.Abs(this.touch.x) > Mathf.Abs(this.pilka.transform.position.x) ? this.rakietka.transform.position :
                        Vector3.up * this.rakietka.transform.position.y + Vector3.right * this.pilka.transform.position.x - 5 * this.n;
                }
				this.ustawCienPal();
				if(this.cam.transform.position.z > 0){
                    // While the racket is within |x| < 140 and below 68, the near table parts are
                    // hidden; the release code turns them back on.
                    lewa.GetComponent<Renderer>().enabled = stol.GetComponent<Renderer>().enabled =
                        (Mathf.Abs(this.rakietka.transform.position.x)<140 && this.rakietka.transform.position.y < 68) ? false : true;
				}else{
				    prawa.GetComponent<Renderer>().enabled = stolP.GetComponent<Renderer>().enabled =
                        (Mathf.Abs(this.rakietka.transform.position.x)<140 && this.rakietka.transform.position.y < 68) ? false : true;
				}
			}
			// Release starts a swing only if no GUI button took the touch and the touch meets the
			// same side and distance-to-net test used above.
			if(Input.GetMouseButtonUp(0) && !gornyBut && czasWin + 1 < Time.time)
			if(Mathf.Abs(this.touch.x) + 25 > Mathf.Abs(this.pilka.transform.position.x) &&
			   this.touch.x * this.pilka.transform.position.x > 0){
				// The swing runs from where the drag left the racket to 5 units behind the ball
				// along the face normal.
				this.fr = this.rakietka.transform.position;
				this.to = this.pilka.transform.position - 5 * this.n;
				lewa.GetComponent<Renderer>().enabled = stol.GetComponent<Renderer>().enabled =
				prawa.GetComponent<Renderer>().enabled = stolP.GetComponent<Renderer>().enabled = true;
				StartCoroutine(przedOdbiciem());
			}
		}
		}
		#endregion
	}
    /// <summary>
    /// Predicts a shot by repeating the FixedUpdate step recursively on copies of v, rot and akt.
    /// It stops at the first step that crosses x = 0 below height 94, leaving pole = 100 - y, or
    /// that enters the table band 60..78, leaving pole = x. poleY keeps the height of the last
    /// crossing of x = 0.
    /// </summary>
    private void tor(Vector3 v, Vector3 rot, Vector3 akt){
        this.popp = akt;
        v -= v * (v.magnitude * opor + oporS);
        rot -= (0.0036f * rot * v.magnitude + 0.009f * rot);
        v += 0.6f * (2.3f * Vector3.Cross(v, rot) - gravity * Vector3.up);
        akt += 0.43f * v;
        if(popp.x * akt.x < 0)
            this.poleY = akt.y;

        if (popp.x * akt.x < 0 && akt.y < 94)
            this.pole = 100 - akt.y;
        else if (akt.y > 60 && akt.y < 78)
            this.pole = akt.x;
        else
            tor(v, rot, akt);
    }
	void FixedUpdate () {
		if(this.showDots){
			// The last cube moves to the front at the ball's position, so the 20 cubes trace the
			// last 20 steps.
			this.dots.Insert(0, dots[dots.Count-1]);
			((GameObject)this.dots[0]).transform.position = this.pilka.transform.position;
			this.dots.RemoveAt(this.dots.Count-1);
		}
		#region naliczanie ruchu pilki
		// One step of the ball model, run after the first second while sun is true: drag
		// v·(|v|·opor + oporS), spin decay of 0.9% plus a speed term, then Magnus force 2.3·(v ×
		// rot) and gravity scaled by 0.6, then a position step of 0.43·v.
		if(Time.time > 1 && this.sun){
			v -= v * (v.magnitude * opor + oporS);
			rot -= (0.0036f * rot * v.magnitude + 0.009f * rot);
			v += 0.6f * (2.3f * Vector3.Cross(v, rot) - gravity * Vector3.up);
			akt += 0.43f * v;
			// vPilki is this step's displacement; odbij and losuj subtract it, scaled, so a shot
			// allows for the ball's motion.
			vPilki = akt - pop;
		}
		#endregion
		
		#region odbicie od siatki
		// A net contact is a step that crosses x = 0 while the average of the two heights is
		// between 76 and 95.
		if(this.pop.x * this.akt.x < 0 && this.pop.y+akt.y > 152 && this.pop.y+akt.y <  190){
			// The ball is put back on the side it came from by mirroring x.
			akt = Vector3.left * akt.x + Vector3.up * akt.y;
			// czasWin and pole are reused as scratch: czasWin = 0.25·(y - 91), and pole is a
			// random factor 0.11..0.76. Below 87 the x speed simply reverses, times 1.1·pole.
			// Higher up, y = 89 with pole 0.5 gives v.x = -0.25·|v| and v.y = 0.25·|v|.
			this.czasWin = 0.25f * (akt.y - 91);
			this.pole = 0.11f+UnityEngine.Random.value * 0.65f;
			this.v = akt.y < 87 ? Vector3.left * 1.1f * pole * v.x + Vector3.up * v.y :
				Vector3.right * (czasWin * pole) * v.magnitude
					+ Vector3.up * (1 -Mathf.Abs(czasWin)) * pole * v.magnitude;
            graj(UnityEngine.Random.value > 0.5 ? wSiata : wSiata2);
			this.siata = true;
			// czasWin = -1 leaves the touch lockout already expired.
			czasWin = -1;
		}
		#endregion
		
		#region punkt
		// The floor at y = 2 reflects the ball, and a speed below 0.5 stops it. After a bounce on
		// the negative half or an unbounced serve from there, the point goes to B; after a bounce
		// on the positive half or a serve from there, it goes to A.
		if(akt.y<2){
				graj(wStol2);
            akt = Vector3.right * akt.x + Vector3.up * (2-akt.y) ;
            v = Vector3.right * v.x - Vector3.up * v.y;
            if (v.magnitude < 0.5)
                this.sun = false;
            if(this.stan == Stany.stolA || this.stan == Stany.serw)
                this.serwis(true, (punktyA+punktyB+1)%4 >1 && comp == 5);
            else if (this.stan == Stany.stolB || this.stan == Stany.serw2)
                this.serwis(false, (punktyA+punktyB+1)%4 >1 && comp == 5);
        }
		#endregion

		#region odbicie od stolu
		// Table contact: y in 60..78 and |x| < 138, where the outer 4 units (134..138) count as
		// the edge.
		if(this.akt.y > 60 && this.akt.y<78 && Mathf.Abs(this.akt.x)<138){
			if(Mathf.Abs(this.akt.x)<134){
					graj(UnityEngine.Random.value < 1 ? wStol2 : wStol);
			}else{
				this.kant = true;
					graj(wKant);
			}
			// Spin on impact adds a push along x of sign(rot.z)·√(700·|rot.z|) and a vertical kick
			// whose sign also depends on the direction of travel, both scaled by 1.3.
			this.v += 1.3f * (Vector3.right*Mathf.Sign(this.rot.z)*Mathf.Sqrt(Mathf.Abs(this.rot.z)*700)+
			            Mathf.Sign(this.rot.z)*Mathf.Sign(this.v.x)*Vector3.up*1.1f*Mathf.Sqrt(Mathf.Abs(this.rot.z)*200));
			// On the positive half, the point ends if a negative-side serve lands here before
			// bouncing on its own half, or if this is a second bounce after stolB. Otherwise the
			// bounce is legal, and zatrzymaj gives the positive side a return unless the server is
			// on this side or an edge or net contact wins a 50% draw.
			if(this.akt.x>0){
					if(this.stan == Stany.serw)
                        this.serwis(true, (punktyA + punktyB + 1) % 4 > 1 && comp == 5);
					else if(this.stan == Stany.stolB)
                        this.serwis(false, (punktyA + punktyB + 1) % 4 > 1 && comp == 5);
					else{
						// ratio drifts 0.1% toward 1 on each legal bounce here, and serwis decays
						// it toward 0 when B scores; it starts at 0.2.
						PlayerPrefs.SetFloat("ratio", PlayerPrefs.GetFloat("ratio",0.2f)*0.999f+0.001f);
						if(this.stan != Stany.serw2 && !(this.kant && UnityEngine.Random.value > 0.5)
						  && !(this.siata && UnityEngine.Random.value > 0.5f)){
							this.czyB = true;
							StartCoroutine(zatrzymaj());
						}
						this.stan = Stany.stolB;
					}
				// czasB is set 0.1..0.3 s ahead.
				czasB = Time.time + 0.1f + UnityEngine.Random.value * 0.2f;
			}else{
                    // The mirror rules for the negative half: a positive-side serve landing here
                    // first, or a second bounce after stolA, ends the point; otherwise the
                    // negative side gets a return, except for the negative side's own serve.
                    if (this.stan == Stany.serw2)
                        this.serwis(false, (punktyA + punktyB + 1) % 4 > 1 && comp == 5);
                    else if (this.stan == Stany.stolA)
                        this.serwis(true, (punktyA + punktyB + 1) % 4 > 1 && comp == 5);
                else{if(akt.x < 0 && this.stan != Stany.serw)
					if(!(this.kant && UnityEngine.Random.value > 0.5) && !(this.siata && UnityEngine.Random.value > 0.5f)){
						this.czyB = false;
						StartCoroutine(zatrzymaj());
					}
				this.stan = Stany.stolA;
			}
			}
			// Unless serwis just reset the ball, it is pushed out of the band: reflected about 78
			// when it came from above, about 68 otherwise.
			if(this.stan != Stany.serw && this.stan != Stany.serw2){
					if(pop.y > akt.y)
						akt = Vector3.right * akt.x + Vector3.up * (78 + (78-akt.y));
					else
						akt = Vector3.right * akt.x + Vector3.up * (68 + (68-akt.y));
				this.rot *= 0.95f;
				// On the rebound, spin adds 200·rot.z to the x speed and the vertical speed
				// reverses at 99% minus 70·rot.z. On the edge the direction turns from up toward
				// down and outward, halfway at |x| = 136.
				v = Vector3.right * (v.x + 200 * rot.z) + Vector3.Slerp(Vector3.up, Vector3.down + 0.05f * Vector3.right * Mathf.Sign(akt.x),
					                                                Mathf.Abs(akt.x) < 134 ? 0 : (Mathf.Abs(akt.x) - 134)/(4)) * (-0.99f * v.y - 70 * rot.z);
			if(v.magnitude < 0.5)
				this.sun = false;
			}
		}
		#endregion
        



        // pop must hold this step's final position, because the next step's crossing tests and
        // vPilki compare against it.
        pop = akt;
        this.pilka.transform.position = akt;
        // The shadow lies on the table top at 77 while the ball is above it within |x| < 137, and
        // otherwise on the floor at 1.
        cienP.transform.position = Vector3.right * akt.x + Vector3.up * ((akt.y > 77 && Mathf.Abs(akt.x) < 137) ? 77 : 1);
	}
	IEnumerator przedOdbiciem(){
		// The racket winds up from three times the swing length behind fr and sweeps to the ball
		// in 0.25 s (swingProgress grows by 4 per second).
		windUp = this.fr + 3 * (this.fr-this.to);
		czas = Time.time;
		do{
			swingProgress = (Time.time-czas)*4;
			this.rakietka.transform.position = windUp * (1-swingProgress) + this.to * swingProgress;
			yield return null;
		}while(swingProgress < 1);
		// The racket is left at fr, so odbij aims along ball minus fr, not from where the
		// animation ended.
		this.rakietka.transform.position = fr;
		this.odbij();
	}
	/// <summary>
	/// Turns the racket position into the ball's new velocity and spin and restarts the
	/// integration. The aim runs from the racket to the ball, corrected by the last step times 1.2
	/// + 0.05·difficulty (1.25 at difficulty 1, 1.65 at 9); a serve ignores that step.
	/// </summary>
	private void odbij(){
		this.kant = this.siata = false;
		this.sunF = Time.time;
		this.stary.transform.position = Vector3.down*10;
		this.cienPal.GetComponent<Renderer>().enabled = this.rakietka.GetComponent<Renderer>().enabled = false;
        this.czasOdbicia = Time.time;
        this.sun = true;
		if(this.stan == Stany.serw)
			this.vPilki = Vector2.zero;
		v = 750 * (this.pilka.transform.position-this.rakietka.transform.position- (1.2f+difficulty*0.05f)*this.vPilki);
		// Speed is 0.005·(0.5·|x| + (1 + |v|)^0.8). A 20-unit racket offset gives |v| = 15000 and
		// 15001^0.8 ≈ 2193, so at x = -150 the speed is 0.005·2268 ≈ 11.3.
		v = 0.005f * v.normalized * (0.5f * Mathf.Abs(akt.x)  + Mathf.Pow(1 + v.magnitude, 0.8f));
		// The x part always points to the other half, whichever side of the ball the racket was
		// on, and the vertical part is raised by 10%.
		v = Vector3.left * Mathf.Sign(akt.x) * Mathf.Abs(v.x) + Vector3.up*1.1f*v.y;
		// The direction is tilted toward the face normal by 0.3·n and the speed scaled by 1.8.
		v = 1.8f* (n.magnitude * v.normalized + 0.3f * n) * v.magnitude;
		// Spin comes from the cross product of the new velocity, with its part along n counted
		// almost twice, and the face normal.
		rot = -0.002f * Vector3.Cross(0.9f* v + Vector3.Project(v,n),n);
		this.vPilki = Vector2.zero;
        graj(wRak);
		this.pilka.GetComponent<Renderer>().material.color = Color.white;
	}
	/// <summary>
	/// Runs after a legal bounce. After 0.03 s it waits frame by frame while the ball is above 88
	/// (or deep on the negative side and above 55), with a 6% chance per frame to stop early. It
	/// then freezes the ball where it is and sets up the racket there.
	/// </summary>
	private IEnumerator zatrzymaj(){
		this.sunF = Time.time;
		yield return wfs; keepWaiting = true;
		kat = 0;
		while(((akt.y>88 || (akt.x<-160 && akt.y>55)) && keepWaiting))
			if(UnityEngine.Random.value < 0.94)
				yield return null;
			else
				keepWaiting = false;
		// If the ball has already stopped, wys is left unchanged and the racket keeps the stored
		// angle.
		if(this.sun){
            // The random part spans -0.35..0.35. For the positive side at x = 100, y = 90 with a
            // random 0.5, the angle is 1.0, inside the 0.6..1.4 clamp, giving a normal of (-1, 0)
            // that faces the net.
            kat = 0.7f * UnityEngine.Random.value - 0.35f;
            if (czyB)
            {
                kat += 0.9f + akt.x / 1000 - (akt.y - 90) / 400;
                kat = Mathf.Max(kat, 0.6f);
                kat = Mathf.Min(kat, 1.4f);
            }
            else
            {
                // The negative side is clamped to -0.4..0.4, so its face stays near +x.
                kat += 0.1f + (akt.y - 90) / 400 + akt.x / 1000;
                kat = Mathf.Max(kat, -0.4f);
                kat = Mathf.Min(kat, 0.4f);
            }
            PlayerPrefs.SetFloat("wys", kat);
            this.rakietka.transform.rotation = Quaternion.Euler(kat * 180, 90, -90);
        }
		this.n = (Vector3.right* Mathf.Cos((PlayerPrefs.GetFloat("wys",0))*Mathf.PI) 
		          + Vector3.up * Mathf.Sin(-(PlayerPrefs.GetFloat("wys",0))*Mathf.PI)).normalized;
		// The racket starts 5 units behind the frozen ball along the face normal.
		rakietka.transform.position = akt-this.n*5;

        this.ustawCienPal();
        this.sun = false;
		// The computer plays only with comp 0..4 and the ball on the positive half. comp 4 draws a
		// style 0..3 for each return. Up to 250 random racket spots are tried, and the swing
		// starts from racketTry, which is the last one tried if none fit.
		if(comp<5 && this.stan == Stany.stolB){
			wylosowano = comp == 4 ? (int)(UnityEngine.Random.value*4) % 4 : comp;
			// losuj ends this loop early by setting the shared counter j to 1000.
			for(j =0;j<250;j++)
				this.losuj();
            fr = racketTry;
			to = this.pilka.transform.position-5*n;
			StartCoroutine(przedOdbiciem());
		}
	}

	/// <summary>
	/// Each call tries one random racket spot, computes the shot as odbij will from it and predicts
	/// it with tor. wylosowano decides which predictions count: 0 accepts any landing within 120 of
	/// the net on the negative half; 1 a deep landing (x -120..-70) crossing the net at 90..120; 2
	/// a short one (x -80..0) at 90..130; 3 deep and high at 135..205.
	/// </summary>
	private void losuj(){
		switch(wylosowano){
        case 1:
            // The spot's x is 1..1.4 times the ball's x, away from the net, and its y is 0.5..1.3
            // times the ball's height minus 0.05·|x|.
            this.racketTry = Vector3.right * akt.x * (1 + 0.4f * UnityEngine.Random.value) + Vector3.up * (akt.y* (1 + UnityEngine.Random.value * 0.8f - 0.5f) - 0.05f * Mathf.Abs(akt.x)) - 5 * this.n;
			this.rakietka.transform.position = this.racketTry;
			this.v = 750 * (this.pilka.transform.position-this.rakietka.transform.position- (1.2f+difficulty*0.05f)*this.vPilki);
			this.v = 0.005f * this.v.normalized * (0.5f * Mathf.Abs(akt.x)  + Mathf.Pow(1 + this.v.magnitude,0.8f));
			this.v = Vector3.left * Mathf.Sign(this.akt.x) * Mathf.Abs(this.v.x) + Vector3.up * 1.1f *this.v.y;
			this.v = 1.8f* (this.n.magnitude*this.v.normalized + 0.3f*this.n) * this.v.magnitude;
			this.rot = -0.002f * Vector3.Cross(0.9f* this.v + Vector3.Project(this.v,n),n);
			this.tor(this.v, this.rot, this.akt);
			if(this.pole<-70 && this.pole>-120 && this.poleY <120 && poleY>90){
					// A forced garbage collection runs only when a fit is found within the first
					// 40 tries.
					if(j<40)
						System.GC.Collect();
					j = 1000;
				}
			break;
		case 2:
                this.racketTry = Vector3.right * akt.x * (1 + 0.4f * UnityEngine.Random.value) + Vector3.up * (akt.y* (1 + UnityEngine.Random.value * 0.8f - 0.5f) - 0.05f * Mathf.Abs(akt.x)) - 5 * this.n;
			this.rakietka.transform.position = this.racketTry;
			this.v = 750 * (this.pilka.transform.position-this.rakietka.transform.position- (1.2f+difficulty*0.05f)*this.vPilki);
			this.v = 0.005f * this.v.normalized * (0.5f * Mathf.Abs(akt.x)  + Mathf.Pow(1 + this.v.magnitude, 0.8f));
			this.v = Vector3.left * Mathf.Sign(this.akt.x) * Mathf.Abs(this.v.x) + Vector3.up * 1.1f *this.v.y;
			this.v = 1.8f* (this.n.magnitude * this.v.normalized + 0.3f * this.n) * this.v.magnitude;
			this.rot = -0.002f * Vector3.Cross(0.9f* this.v + Vector3.Project(this.v,n),n);
			this.tor(this.v, this.rot, this.akt);
			if(this.pole<0 && this.pole>-80 && this.poleY <130 && this.poleY>90){
					if(j<40)
						System.GC.Collect();
					j = 1000;
				}
			break;
		case 3:
                this.racketTry = Vector3.right * akt.x * (1 + 0.4f * UnityEngine.Random.value) + Vector3.up * (akt.y* (1 + UnityEngine.Random.value * 0.8f - 0.5f) - 0.05f * Mathf.Abs(akt.x)) - 5 * this.n;
			this.rakietka.transform.position = this.racketTry;
			this.v = 750 * (this.pilka.transform.position-this.rakietka.transform.position- (1.2f+difficulty*0.05f)*this.vPilki);
			this.v = 0.005f * this.v.normalized * (0.5f * Mathf.Abs(akt.x)  + Mathf.Pow(1 + this.v.magnitude,0.8f));
			this.v = Vector3.left * Mathf.Sign(this.akt.x) * Mathf.Abs(this.v.x) + Vector3.up * 1.1f *this.v.y;
			this.v = 1.8f* (this.n.magnitude * this.v.normalized + 0.3f * this.n) * this.v.magnitude;
			this.rot = -0.002f * Vector3.Cross(0.9f* this.v + Vector3.Project(this.v,n),n);
			this.tor(this.v, this.rot, this.akt);
			if(this.pole<-70 && this.pole>-120 && this.poleY <205 && this.poleY>135){
					if(j<40)
						System.GC.Collect();
					j = 1000;
				}
			break;
		case 0:
                this.racketTry = Vector3.right * akt.x * (1 + 0.4f * UnityEngine.Random.value) + Vector3.up * (akt.y * (1 + UnityEngine.Random.value * 0.8f - 0.5f) - 0.05f * Mathf.Abs(akt.x)) - 5 * this.n;
			this.rakietka.transform.position = this.racketTry;
			this.v = 750 * (this.pilka.transform.position-this.rakietka.transform.position- (1.2f+difficulty*0.05f)*this.vPilki);
			this.v = 0.005f * this.v.normalized * (0.5f * Mathf.Abs(akt.x)  + Mathf.Pow(1 + this.v.magnitude,0.8f));
			this.v = Vector3.left * Mathf.Sign(this.akt.x) * Mathf.Abs(this.v.x) + Vector3.up * 1.1f *this.v.y;
			this.v = 1.8f* (this.n.magnitude * this.v.normalized + 0.3f * this.n) * this.v.magnitude;
			this.rot = -0.002f * Vector3.Cross(0.9f* this.v + Vector3.Project(this.v,n),n);
			this.tor(this.v, this.rot, this.akt);
			if(this.pole<0 && this.pole>-120){
				if(j<40)
					System.GC.Collect();
				j = 1000;
			}
			break;
		}
	}
	/// <summary>
	/// Volume grows with ball speed: |v| = 10 gives 0.25, plus 0.1 for clips whose name is four
	/// characters long.
	/// </summary>
	private void graj(AudioClip co){
		GetComponent<AudioSource>().PlayOneShot(co,v.magnitude * 0.015f + 0.1f + (co.name.Length == 4 ? 0.1f : 0));
	}
	/// <summary>
	/// Awards the point (ktoPunkt true to B, false to A), marks where the ball ended, and resets
	/// ball, spin and racket for the next serve. czy2 puts the serve on the positive side at x =
	/// 170 instead of x = -170, 100 units up and frozen.
	/// </summary>
	private void serwis(bool ktoPunkt, bool czy2){
		this.siata = false;
		if(ktoPunkt){
				PlayerPrefs.SetFloat("ratio", PlayerPrefs.GetFloat("ratio",0.2f)*0.999f);
			this.punktyB++;}else
			this.punktyA++;
		this.stary.transform.position = this.pilka.transform.position;
		if(ktoPunkt)
			stary.GetComponent<Renderer>().material.color = Color.red;
		else
			stary.GetComponent<Renderer>().material.color = Color.green;
		this.stan = czy2 ? Stany.serw2 : Stany.serw;
        this.pilka.transform.position = this.akt = (czy2 ? Vector3.right : Vector3.left)* 170 + Vector3.up*100;
        this.v = Vector2.zero;
        this.rot = Vector2.zero;
        this.sun = false;
        // Serve racket angle is 0.75..1.15 for the positive side and -0.18..0.22 for the negative
        // side.
        this.kat = czy2 ? 0.75f + UnityEngine.Random.value * 0.4f : (UnityEngine.Random.value-0.45f) * 0.4f;
		PlayerPrefs.SetFloat("wys", kat);
        this.rakietka.transform.rotation = Quaternion.Euler(kat * 180, 90, -90);
		this.n = (Vector3.right* Mathf.Cos((PlayerPrefs.GetFloat("wys",0))*Mathf.PI) 
		          + Vector3.up * Mathf.Sin(-(PlayerPrefs.GetFloat("wys",0))*Mathf.PI)).normalized;
		this.rakietka.transform.position = pilka.transform.position-this.n*5;
	}
	/// <summary>
	/// Moves the camera to z = -420 when zLewej is true and to +420 otherwise, sets the two side
	/// objects, the light and the button icon to match, and stores the choice in stronaL. Setting
	/// gornyBut keeps the triggering tap from also swinging.
	/// </summary>
	private void ustawStrone(bool zLewej){
        this.gornyBut = true;
		if(zLewej){
			PlayerPrefs.SetInt("stronaL",1);
			lp = lewoprawo;
			prawa.transform.position = Vector3.up * 76.6f - Vector3.forward * 46;
			lewa.transform.position = Vector3.up * 76.6f + Vector3.forward * 27;
			swiatlo.transform.rotation = new Quaternion(-0.2f,0.1f,-0.6f,-0.7f);
			cam.transform.position = Vector3.up * 180 - Vector3.forward * 420;
			cam.transform.rotation= new Quaternion(0.1f,0,0,1);
		}else{
			PlayerPrefs.SetInt("stronaL",0);
			lp = lewoprawo2;
			prawa.transform.position = Vector3.up * 76.6f - Vector3.forward * 27;
			lewa.transform.position = Vector3.up * 76.6f  + Vector3.forward * 46;
			swiatlo.transform.rotation = new Quaternion(-0.7f,0.6f,-0.1f,-0.2f);
			cam.transform.position = Vector3.up * 180 + Vector3.forward * 420;
			cam.transform.rotation = new Quaternion(0f,1,-0.1f,0);
		}
	}
	/// <summary>
	/// Shows the racket shadow under the racket, on the table top at 77 when above it within |x|
	/// &lt; 137, and otherwise on the floor at 1, the same rule as the ball shadow.
	/// </summary>
	private void ustawCienPal(){
		this.cienPal.GetComponent<Renderer>().enabled = true;
        this.cienPal.transform.position = rakietka.transform.position.x * Vector3.right + 
            ((this.rakietka.transform.position.y > 77) && Mathf.Abs(this.rakietka.transform.position.x) < 137 ? 77 : 1) * 
			         Vector3.up + Vector3.forward*rakietka.transform.position.z;
	}
	/// <summary>
	/// Waits 0.1 s and shows the ad if it has loaded. Otherwise, with a 50% chance, it destroys the
	/// object and requests a new one.
	/// </summary>
	private IEnumerator ShowInterstitial()
    {
        yield return new WaitForSeconds(0.1f);
        if (interstitial.IsLoaded())
        {
           interstitial.Show();
        }else  if ( UnityEngine.Random.value < 0.5f )
        {interstitial.Destroy(); interstitial = null; RequestInterstitial();}
    }

	/// <summary>
	/// Frame of the first rating prompt draw this session; 0 until then.
	/// </summary>
	private int promptFrame;
    /// <summary>
    /// stolA and stolB mark the last bounce on the negative or positive half; serw and serw2 mark a
    /// serve from the negative or positive side.
    /// </summary>
    private enum Stany
    {
        stolA = 1, stolB = -1, net = 0, serw = 2, bb = 3, serw2 = 4
    }
}
