/*
 * Runs a grid-based cube puzzle in Unity: it parses each level's rows of cell strings into
 * CubeInfo records and spawns cube and player objects under the platform. It also reacts to each
 * player step through checkGameStatus and drives the lobby, level-select and game panels. The
 * shared state is platformCubes, a [row, column] grid where row r sits at local z = -r and column
 * c at x = c. A null cell means empty or broken, and most methods scan or null out cells in it.
 * Awake loads the language before Start computes screen width and level count, which the
 * background and scroll sizing divide by. loadLevel must run before any grid method, because it
 * sets loadedLevel and platformCubes and clearPlatform sets the grid back to null.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
 
 
public class GameScript : MonoBehaviour
{
		/// <summary>
		/// Parent of every spawned cube and player; clearPlatform destroys all of its children, so
		/// nothing else should be placed under it.
		/// </summary>
		public GameObject platform;
		public GameObject lobbyObject;
		public GameObject gameOverObject;
		public GameObject levelObject;
		public GameObject gamePanel;
		public Text introductionText;
		public Image introductionTextImage;
		public Image creditsBgImage;
		public Image bgAnimatedImage;
		public RectTransform scrollContent;
		public ScrollRect levelScrollRect;
		public GameObject tutorialHand;
		public GameObject tutorialArrow;
		public Text tutorialText;
		[HideInInspector]
		public List<Button> levelButtons=new List<Button>();  
		private PanelTransition panelTransition;
		/// <summary>
		/// Indexed [row, column]; a null entry is an empty cell or a broken cube, and
		/// checkGameStatus kills a player that lands on one.
		/// </summary>
		private GameObject[,] platformCubes;
		/// <summary>
		/// Every player of the current level, including ones kept inactive until a connected cube
		/// opens them.
		/// </summary>
		private List<GameObject> playerCubes=new List<GameObject>();
		/// <summary>
		/// Transfer destinations that broke, kept so a later transfer with the same number still
		/// moves the player there and then kills it.
		/// </summary>
		private List<DeletedCube> deletedCubes=new List<DeletedCube>();
		private LanguageDO selectedLanguage;
		private LevelDO loadedLevel;
		private LevelController levelController=new LevelController();
		private PlayerController playerController = new PlayerController();
		/// <summary>
		/// Target position for the eased scroll that Update runs while scrollPlayAnimation is true.
		/// </summary>
		private Vector2 scrollEnd=Vector2.zero;
		private PrefabObjects prefabObjects=new PrefabObjects();
		private int numberOfLevels;
		/// <summary>
		/// One-based level number; levelScrollRight treats 0 like a level not yet reached.
		/// </summary>
		public static int selectedLevel;
		private bool isGameOver;
		/// <summary>
		/// Count of completed levels: the newest open button has index lastLevel, which is level
		/// lastLevel+1.
		/// </summary>
		private int lastLevel;
		private float screenWidth;
		private bool scrollPlayAnimation;
		private AudioSource giris;
        private AudioSource currentMusic;
		 
        private static Dictionary<string, int> ad;

		private void Awake(){
				
				// Loaded in Awake so selectedLanguage is ready before Start and before any level
				// is selected.
				selectedLanguage=levelController.LoadLanguageData(Application.systemLanguage);
				translateGame();
				panelTransition=transform.GetComponent<PanelTransition>();
				tutorialText.text=selectedLanguage.tutorial;
				
		}

	
		// Use this for initialization
		private void Start ()
		{
			// Must come before setLevelBackground, which reads screenWidth.
			calculateScreenSize();
			lastLevel=playerController.getLastLevel();
			// Needed before setLevelBackground and setGameBackground, which both divide the
			// background width by it.
			numberOfLevels=getNumberOfLevel();
			createLevelNumbers();
			setLevelBackground();
			Debug.Log("lang: "+SystemLanguage.German+"-"+SystemLanguage.Chinese+"-"+SystemLanguage.French+"-"+SystemLanguage.Italian+"-"+SystemLanguage.Russian+"-"+SystemLanguage.Spanish+"-"+SystemLanguage.Arabic);
			// SendMessage needs a component on the main camera with this method name, otherwise
			// Unity logs an error.
			Camera.main.SendMessage("initializeIxronoAdvertisement");

		}
		
		
		void Update(){
				
				if(scrollPlayAnimation)
				{
						// Moves a fixed fraction of the remaining gap each frame, so the motion
						// eases out; at 60 fps t is about 0.083, covering roughly 8% of the gap
						// per frame.
						scrollContent.anchoredPosition=Vector3.Lerp(scrollContent.anchoredPosition,scrollEnd,Time.deltaTime*5);
						// Lerp never quite reaches the target, so the animation stops once it is
						// within 0.04 units.
						if(Vector2.Distance(scrollContent.anchoredPosition,scrollEnd)<0.04f)
						{
								scrollPlayAnimation=false;
						}
				}
				
						
		}

		#region level
		 
		/// <summary>
		/// Rebuilds the board for the given one-based level; callers set introductionText first,
		/// because the intro branch below reads it.
		/// </summary>
		private void loadLevel(int levelNumber){
				 
				hideTutorial();
				// Destroys the previous level's objects and resets the player and
				// deleted-destination lists before new ones are added.
				clearPlatform();
				setGameBackground(levelNumber);
				//check introduction text
				if(introductionText.text.Trim().Length>0){
						introductionTextImage.GetComponent<GameIntroAnimation>().startAnimation();
				}else{
						introductionTextImage.GetComponent<CanvasRenderer>().SetAlpha(0);
				}
				loadedLevel=levelController.LoadLevelData(levelNumber);
				// Height is the row count and width is the first row's length, so every row must
				// be at least as long as the first; a longer row would index past the grid in
				// createCube.
				loadedLevel.height=loadedLevel.level.Count;
				loadedLevel.width=loadedLevel.level[0].row.Count;
				platformCubes=new GameObject[loadedLevel.level.Count,loadedLevel.level[0].row.Count];
				platform.transform.localPosition=new Vector3(loadedLevel.position.x,loadedLevel.position.y,loadedLevel.position.z);
				int verticalCount=0;
				
				foreach (LevelRowDO row in loadedLevel.level) {
						
						int columnCount=0;
						foreach(string cubeType in row.row){
							
								// Column becomes x and row becomes -z; for example row 2, column 3
								// spawns at (3,0,-2) and is stored at platformCubes[2,3].
								createCube(cubeType,new Vector3(columnCount,0,-1*verticalCount));
								columnCount++;
						}
						verticalCount++;
				}
				
				// Freezes players and cubes until unlockPlayerForIntroAnimation clears the flags.
				lockPlayerForIntroAnimation();
		}

        /// <summary>
        /// Spawns the object for one cell, attaches its CubeInfo and stores it in the grid; an "e"
        /// cell matches no case and is stored as null, meaning empty.
        /// </summary>
        private void createCube(string type, Vector3 position){			
				
				GameObject objectCube=null;
				CubeInfo cubeInfo= recognizeCubeType(type);
				
				switch(cubeInfo.cubeCode){
						
						case "p":
								// A player cell spawns the player at height 0.5 with the level's Y
								// rotation and also a plain "o" floor cube under it.
								GameObject objPlayer= Instantiate(prefabObjects.getPlayerObject(),new Vector3(position.x,1,position.z), Quaternion.identity) as GameObject;
		
								objPlayer.transform.parent = platform.transform;
								objPlayer.transform.localPosition=new Vector3(position.x,0.5f,position.z);
								objPlayer.transform.localRotation=Quaternion.Euler(0,loadedLevel.rotationY,0);	
								Player pScript=objPlayer.GetComponent<Player>();
								pScript.pInfo.code=type;
								// pInfo.x holds the row and pInfo.y the column, the same order as
								// the grid indices.
								pScript.pInfo.x=(int)position.z*-1;
								pScript.pInfo.y=(int)position.x;
								playerCubes.Add(objPlayer);
								// A connected player stays hidden until openConnectedCubes finds a
								// trigger whose code and number match.
								if(cubeInfo.cubeConnected){
										objPlayer.SetActive(false);
										pScript.connectedCube=true;
										pScript.connectedCubeCode=cubeInfo.cubeConnectedCode;
										pScript.connectedCubeNumber=cubeInfo.cubeConnectedNumber;
								}
								objectCube= Instantiate(prefabObjects.getOriginalObject(),new Vector3(position.x,0,position.z), Quaternion.identity) as GameObject;
								
						  		objectCube.transform.parent = platform.transform;
								objectCube.transform.localPosition=new Vector3(position.x,0,position.z);
								objectCube.transform.localRotation=Quaternion.Euler(0,0,0);	
						
								// The floor under the player is then treated as an ordinary cube
								// in every later code check, while cubeRealCode still keeps the
								// player's full string.
								cubeInfo.cubeCode="o";//for break
								break;
								
						case "f":
								objectCube= Instantiate(prefabObjects.getFinishObject(),new Vector3(position.x,0,position.z), Quaternion.identity) as GameObject;
						
						  		objectCube.transform.parent = platform.transform;
								objectCube.transform.localPosition=new Vector3(position.x,0,position.z);
								objectCube.transform.localRotation=Quaternion.Euler(0,0,0);	
								break;
								
						case "o":
								//original
								objectCube= Instantiate(prefabObjects.getOriginalObject(),new Vector3(position.x,0,position.z), Quaternion.identity) as GameObject;
						
						  		objectCube.transform.parent = platform.transform;
								objectCube.transform.localPosition=new Vector3(position.x,0,position.z);
								objectCube.transform.localRotation=Quaternion.Euler(0,0,0);
								
								break;
								
						case "d":	
								objectCube= Instantiate(prefabObjects.getDoubleObject(),new Vector3(position.x,0,position.z), Quaternion.identity) as GameObject;
						
						  		objectCube.transform.parent = platform.transform;
								objectCube.transform.localPosition=new Vector3(position.x,0,position.z);
								objectCube.transform.localRotation=Quaternion.Euler(0,0,0);
								// Only double cubes start with health 2; checkGameStatus plays
								// their sound only while health stays above 1.
								cubeInfo.health=2;
								break;
						
						case "b"://open bridge          
								objectCube= Instantiate(prefabObjects.getBridgeObject(),new Vector3(position.x,0,position.z), Quaternion.identity) as GameObject;
						
						  		objectCube.transform.parent = platform.transform;
								objectCube.transform.localPosition=new Vector3(position.x,0,position.z);
								objectCube.transform.localRotation=Quaternion.Euler(0,0,0);	
								break;
								
						case "bc"://bridge will create          
								
								objectCube= Instantiate(prefabObjects.getBridgeCreatedObject(),new Vector3(position.x,0,position.z), Quaternion.identity) as GameObject;
						
						  		objectCube.transform.parent = platform.transform;
								objectCube.transform.localPosition=new Vector3(position.x,0,position.z);
								objectCube.transform.localRotation=Quaternion.Euler(0,0,0);	
								break;
								
						case "l"://lock open          
								objectCube= Instantiate(prefabObjects.getLockObject(),new Vector3(position.x,0,position.z), Quaternion.identity) as GameObject;
						
						  		objectCube.transform.parent = platform.transform;
								objectCube.transform.localPosition=new Vector3(position.x,0,position.z);
								objectCube.transform.localRotation=Quaternion.Euler(0,0,0);	
								break;
								
						case "n"://sections          
								objectCube= Instantiate(prefabObjects.getNewSectionObject(),new Vector3(position.x,0,position.z), Quaternion.identity) as GameObject;
						
						  		objectCube.transform.parent = platform.transform;
								objectCube.transform.localPosition=new Vector3(position.x,0,position.z);
								objectCube.transform.localRotation=Quaternion.Euler(0,0,0);	
								break;
						
						case "t"://transfer          
								objectCube= Instantiate(prefabObjects.getTransferObject(),new Vector3(position.x,0,position.z), Quaternion.identity) as GameObject;
						
						  		objectCube.transform.parent = platform.transform;
								objectCube.transform.localPosition=new Vector3(position.x,0,position.z);
								objectCube.transform.localRotation=Quaternion.Euler(0,0,0);	
								break;	
						
						case "td"://transfer destination         
								objectCube= Instantiate(prefabObjects.getTransferDestinationObject(),new Vector3(position.x,0,position.z), Quaternion.identity) as GameObject;
						
						  		objectCube.transform.parent = platform.transform;
								objectCube.transform.localPosition=new Vector3(position.x,0,position.z);
								objectCube.transform.localRotation=Quaternion.Euler(0,0,0);	
								break;
								
						case "rm"://remove cube
								objectCube= Instantiate(prefabObjects.getRemoveBoxObject(),new Vector3(position.x,0,position.z), Quaternion.identity) as GameObject;
						
						  		objectCube.transform.parent = platform.transform;
								objectCube.transform.localPosition=new Vector3(position.x,0,position.z);
								objectCube.transform.localRotation=Quaternion.Euler(0,0,0);	
								break;
								
						case "tm"://timer cube
								objectCube= Instantiate(prefabObjects.getTimerObject(),new Vector3(position.x,0,position.z), Quaternion.identity) as GameObject;
						
						  		objectCube.transform.parent = platform.transform;
								objectCube.transform.localPosition=new Vector3(position.x,0,position.z);
								objectCube.transform.localRotation=Quaternion.Euler(0,0,0);	
								break;     									
								
				}
				
				// Every code other than "e" must match a case above, or objectCube is still null
				// here and GetComponent fails.
				if(cubeInfo.cubeCode!="e"){
						// Connected cubes start hidden until their trigger opens them, except
						// those linked to "rm", which stay visible because a remove trigger breaks
						// them instead.
						if((cubeInfo.cubeConnected==true && cubeInfo.cubeConnectedCode!="rm")){
								objectCube.SetActive(false);
						}
						Cube cubeScript= objectCube.GetComponent<Cube>();
						cubeScript.cubeInfo=cubeInfo;
				}
				
				
				// Stores the object at its own cell, or null for "e".
				platformCubes[(int)position.z*-1,(int)position.x]=objectCube;
				 
				
		}
		
		
		
		/// <summary>
		/// Splits a cell string by its length: one char is just a code; four chars are a code
		/// padded with '_' plus a two-digit number, so "b_03" gives code "b", number 3.
		/// </summary>
		public CubeInfo recognizeCubeType(string type){
				
				CubeInfo cubeInfo=new CubeInfo();
				cubeInfo.cubeRealCode=type;
		    
				if(type.Length==1){
						//regular cube
						cubeInfo.cubeCode=type;
				}else if(type.Length==4){
						//only a cubeCode and cube number
						cubeInfo.cubeCode=type.Substring(0,2).TrimEnd('_');
						// Int32.Parse throws on a non-digit, so the number must always take
						// exactly two digit characters.
						cubeInfo.cubeNumber=Int32.Parse(type.Substring(2,2));
				}else if(type.Length==9){
		
						// Nine chars add a separator at index 4 and a link (code at 5-6, number at
						// 7-8) to another cube.
						cubeInfo.cubeCode=type.Substring(0,2).TrimEnd('_');
						cubeInfo.cubeNumber=Int32.Parse(type.Substring(2,2));
						 
						cubeInfo.cubeConnectedCode=type.Substring(5,2).TrimEnd('_');
						cubeInfo.cubeConnectedNumber=Int32.Parse(type.Substring(7,2));
		
						// '-' marks the cube as hidden until the cube with the linked code and
						// number opens it.
						if(type[4].Equals('-')){
								cubeInfo.cubeConnected=true;
								cubeInfo.isTimer=false;
						}else if(type[4].Equals('*')){
								cubeInfo.cubeConnected=false;
								 
								cubeInfo.isTimer=true;
								cubeInfo.totalTime=float.Parse(type.Substring(7,2));
								cubeInfo.timeRemain=float.Parse(type.Substring(7,2));
								
								
								 
						}
						
						
				}else if(type.Length==14){
		
						// Fourteen chars hold a timer time at 7-8 and the link at 10-11 and 12-13;
						// with '*' the cube is both timed and connected. "tm01*__08_n_02" gives
						// code tm, number 1, time 8, linked "n" 2.
						cubeInfo.cubeCode=type.Substring(0,2).TrimEnd('_');
						cubeInfo.cubeNumber=Int32.Parse(type.Substring(2,2));
		
						if(type[4].Equals('*')){
								cubeInfo.cubeConnected=true;
								cubeInfo.isTimer=true;
								cubeInfo.totalTime=float.Parse(type.Substring(7,2));
								cubeInfo.timeRemain=float.Parse(type.Substring(7,2));
						}
						 
						 
						cubeInfo.cubeConnectedCode=type.Substring(10,2).TrimEnd('_');
						cubeInfo.cubeConnectedNumber=Int32.Parse(type.Substring(12,2));
						
				}
				
				
				// For any other length only cubeRealCode is set.
				return cubeInfo;
				
		}

		#endregion
		
		/// <summary>
		/// Applies the effect of the cell a player has just moved to, where pInfo.x is the row and
		/// pInfo.y the column.
		/// </summary>
		public void checkGameStatus(PlayerInfo pInfo){
				 
				GameObject player= findPlayer(pInfo.code);
				Player playerScript=player.GetComponent<Player>();
				try{
						// A negative or too large index throws and is caught below as falling off
						// the platform.
						GameObject cube=platformCubes[pInfo.x,pInfo.y];
						if(cube==null){
								//player is out of platform, he died.
								playerScript.die();
						}else{
								Cube script= cube.GetComponent<Cube>();
								// A cube that is still hidden or already broken counts as empty
								// floor, so the player dies.
								if(!script.isDied && cube.activeSelf==true){
										// Section and open-bridge cubes both reveal every cube and
										// player linked to their code and number.
										if(script.cubeInfo.cubeCode=="n"){
												openConnectedCubes(script.cubeInfo);
												if(SoundController.audioSoundOpen){
														script.cubeAudio.Play();
												}
										}else if(script.cubeInfo.cubeCode=="b"){
												openConnectedCubes(script.cubeInfo);
												if(SoundController.audioSoundOpen){
														script.cubeAudio.Play();
												}
										}else if(script.cubeInfo.cubeCode=="t"){
												
												// Transfer cubes move the player to the destination
												// with the same number.
												script.transportEnterParticle.Play();
												moveTransferDestination(script.cubeInfo,player);
												if(SoundController.audioSoundOpen){
														script.cubeAudio.Play();
												}
										}else if(script.cubeInfo.cubeCode=="l"){
												// Locking this player may unlock another one; see
												// setPlayerLock.
												setPlayerLock(playerScript);
												script.playLockAnimation();
												if(SoundController.audioSoundOpen){
														script.cubeAudio.Play();
												}
										}else if(script.cubeInfo.cubeCode=="rm"){
												removeObjectCube(script.cubeInfo);
												if(SoundController.audioSoundOpen){
														script.cubeAudio.Play();
												}
										}else if(script.cubeInfo.cubeCode=="d"){
												// Sound plays only while health is above 1 after the
												// material change.
												script.changeDoubleCubeMaterial();
												if(script.cubeInfo.health>1){
														if(SoundController.audioSoundOpen){
																script.cubeAudio.Play();
														}
												}
										}else if(script.cubeInfo.cubeCode=="f"){
												
												// With one player, reaching a finish ends the level
												// at once: a win if checkGameFinish passes,
												// otherwise game over.
												if(playerCubes.Count==1){
														if(checkGameFinish()){
																nextLevel();
														}else{
																gameOver();
														}
												}else if(playerCubes.Count>1){
														 
														// With several players, each one that reaches a
														// finish is marked finished, and the level is judged
														// only when all of them are.
														playerScript.finished=true;
														int fNumber=getNumberOfFinishedPlayers();
														if(fNumber>=playerCubes.Count){
																if(checkGameFinish()){
																		nextLevel();
																}else{
																		gameOver();
																}
														}else{
																//last block can be stopped
																setPlayerLock(playerScript);
														}
												
												}

										}
										
								}else{
										playerScript.die();
								}
						}
								
				}catch(IndexOutOfRangeException){
						//player is out of platform, he died.
						playerScript.die();
				}
				
		}
		
		/// <summary>
		/// With one player it returns that player whatever the code; with none it returns null.
		/// </summary>
		public GameObject findPlayer(string code){
				if(playerCubes.Count<=0)return null;
				if(playerCubes.Count==1)return playerCubes[0];
				foreach (GameObject player in playerCubes) {
						Player script=player.GetComponent<Player>();
						if(script.pInfo.code==code){
								return player;
						}
				}
				return null;
		}
		
		/// <summary>
		/// Sets the intro-wait flag on every player and on every cube still in the grid.
		/// </summary>
		public void lockPlayerForIntroAnimation(){
				foreach (GameObject player in playerCubes) {
						Player playerScript=player.GetComponent<Player>();
						playerScript.introAnimationWaiting=true;
				}
				
				for(int i=0;i<loadedLevel.height;i++){
						for(int j=0;j<loadedLevel.width;j++){
								GameObject obj=platformCubes[i,j];
								if(obj!=null){
										Cube script= obj.GetComponent<Cube>();
										script.introAnimationWaiting=true;
								}
						}
				}
				
		}
		
		public void unlockPlayerForIntroAnimation(){
				foreach (GameObject player in playerCubes) {
						Player playerScript=player.GetComponent<Player>();
						playerScript.introAnimationWaiting=false;
				}
				
				for(int i=0;i<loadedLevel.height;i++){
						for(int j=0;j<loadedLevel.width;j++){
								GameObject obj=platformCubes[i,j];
								if(obj!=null){
										Cube script= obj.GetComponent<Cube>();
										script.introAnimationWaiting=false;
								}
						}
				}
		}
		
		public void unlockPlayerForNoIntroAnimation(){
				// With intro text present, the players stay locked here.
				if(!(introductionText.text.Trim().Length>0)){
						unlockPlayerForIntroAnimation();
				}
		}
		
		//key is cubeRealCode
		public int[] findCubeIndex(string code){
				int[] xy=new int[2];
				for(int i=0;i<loadedLevel.height;i++){
						for(int j=0;j<loadedLevel.width;j++){
								GameObject obj=platformCubes[i,j];
								if(obj!=null){
										Cube script= obj.GetComponent<Cube>();
										if(script.cubeInfo.cubeRealCode==code){
												xy[0]=i;
												xy[1]=j;
												return xy;
										}
								}
						}
				}
				return null;
		}
		
		public void clearCubeFromObjects(string cubeRealCode){
				// Any player standing on that cell dies first, then the cell is emptied; an
				// unknown code does nothing.
				int[] xy=findCubeIndex(cubeRealCode);
				if(xy!=null){
						checkPlayerFall(xy[0],xy[1]);
						platformCubes[xy[0],xy[1]]=null;
				}
		
		}
		
		
		//**object functions**
		public void setPlayerLock(Player playerScript){
				// Locks the player; if that leaves every player locked, the first unfinished one
				// in list order is unlocked. For example, with two players where A is already
				// locked and B now locks, A is freed unless it has finished.
				playerScript.locked=true;
				int number= getNumberOfLockedPlayers();
				if(number==playerCubes.Count){
						foreach (GameObject player in playerCubes) {
								Player script=player.GetComponent<Player>();
								if(script.finished==false){
										script.locked=false;
										break;
								}
						}
				}
		}
		
		public int getNumberOfLockedPlayers(){
				int number=0;
				foreach (GameObject player in playerCubes) {
						Player script=player.GetComponent<Player>();
						if(script.locked==true){
								number=number+1;
						}
				}
				return number;
		}
		public int getNumberOfFinishedPlayers(){
				int number=0;
				foreach (GameObject player in playerCubes) {
						Player script=player.GetComponent<Player>();
						if(script.finished==true){
								number=number+1;
						}
				}
				return number;
		}
		
		/// <summary>
		/// Reveals every hidden connected cube whose linked code and number equal the trigger's
		/// own, then shows every hidden player linked the same way.
		/// </summary>
		public void openConnectedCubes(CubeInfo cubeInfo){
				try{
						for (int i = 0; i < loadedLevel.height; i++) {
								for (int j = 0; j < loadedLevel.width; j++) {
										GameObject obj=platformCubes[i,j];
										if(obj!=null){
												Cube script= obj.GetComponent<Cube>();
												if(obj.activeSelf==false && script.cubeInfo.cubeConnected==true){
														if(cubeInfo.cubeCode==script.cubeInfo.cubeConnectedCode){
																if(cubeInfo.cubeNumber==script.cubeInfo.cubeConnectedNumber){
																		script.activate();
																}
														}
												}
										}
								}
						}
						foreach (GameObject player in playerCubes) {
								Player script=player.GetComponent<Player>();
								if(script.connectedCube){
										if(cubeInfo.cubeCode==script.connectedCubeCode){
												if(cubeInfo.cubeNumber==script.connectedCubeNumber){
														player.SetActive(true);
												}
										}
								}
						}
						
				}catch(IndexOutOfRangeException){
						print("***IndexOutOfRangeException***");
				}
		}
		
		/// <summary>
		/// Breaks every connected cube linked to this remove trigger, whether visible or not, and
		/// empties its cell; players on those cells are not killed here.
		/// </summary>
		public void removeObjectCube(CubeInfo cubeInfo){
				try{
						for (int i = 0; i < loadedLevel.height; i++) {
								for (int j = 0; j < loadedLevel.width; j++) {
										GameObject obj=platformCubes[i,j];
										if(obj!=null){
												Cube script= obj.GetComponent<Cube>();
												if(script.cubeInfo.cubeConnected==true){
														if(cubeInfo.cubeCode==script.cubeInfo.cubeConnectedCode){
																if(cubeInfo.cubeNumber==script.cubeInfo.cubeConnectedNumber){
																		script.breakCube(2);
																		platformCubes[i,j]=null;
																}
														}
												}
										}
								}
						}
				 
						
				}catch(IndexOutOfRangeException){
						print("***IndexOutOfRangeException***");
				}
		}
		
		/// <summary>
		/// Looks for a "td" cube with the same number as the transfer, then stops the player, moves
		/// it there and breaks the cube at the player's before position.
		/// </summary>
		public void moveTransferDestination(CubeInfo cubeInfo,GameObject player){
				bool getTransferDestination=false;
				for (int i = 0; i < loadedLevel.height; i++) {
						for (int j = 0; j < loadedLevel.width; j++) {
								GameObject obj=platformCubes[i,j];
								if(obj!=null){
										Cube script= obj.GetComponent<Cube>();
										if(script.cubeInfo.cubeCode=="td"){
												if(cubeInfo.cubeNumber==script.cubeInfo.cubeNumber){
														if(obj.transform.childCount>0){
																script.transportExitParticle.Play();
														}
														Player playerScript=player.GetComponent<Player>();
														playerScript.stopPlayer();
														playerScript.moveToTransferDestination(new Vector3(j,0.5f,-1*i));
														breakCube(playerScript.pInfo);
														// A destination that is still hidden or already
														// broken gives no footing, so the player dies after
														// the move.
														if(obj.activeSelf==false || script.isDied){
																playerScript.die();
														}
														getTransferDestination=true;
														break;
												}
										}
								}
						}
				}
				
				// The destination may already have broken and left the grid; its saved record
				// still moves the player there, then the player dies.
				if(!getTransferDestination){
						DeletedCube removeCube=null;
						foreach (DeletedCube dc in deletedCubes) {
								if(dc!=null){
										if(dc.cubeCode=="td"){
												if(cubeInfo.cubeNumber==dc.cubeNumber){
														removeCube=dc;
														Player playerScript=player.GetComponent<Player>();
														playerScript.stopPlayer();
														playerScript.moveToTransferDestination(new Vector3(dc.j,0.5f,-1*dc.i));
														breakCube(playerScript.pInfo);
														playerScript.die();
														getTransferDestination=true;
														break;
												}
										}
								}
						}
						// The record is removed after use, so each broken destination is used for
						// only one transfer.
						if(removeCube!=null)deletedCubes.Remove(removeCube);
				}
		}
		
		/// <summary>
		/// Deals one point of damage to the cube at the player's previous cell, clearing the cell
		/// when the cube dies.
		/// </summary>
		public void breakCube(PlayerInfo pInfo){
				GameObject cube=platformCubes[pInfo.beforeX,pInfo.beforeY];
				if(cube!=null){
						Cube script=cube.GetComponent<Cube>();
						script.breakCube(1);
						if(script.isDied==true){
								//this cube has broken so it removed from cube matrix
								platformCubes[pInfo.beforeX,pInfo.beforeY]=null;
								// Broken transfer destinations are recorded so
								// moveTransferDestination can still find them.
								if(script.cubeInfo.cubeCode=="td"){
										DeletedCube dc=new DeletedCube();
										dc.i=pInfo.beforeX;
										dc.j=pInfo.beforeY;
										dc.cubeNumber=script.cubeInfo.cubeNumber;
										dc.cubeCode=script.cubeInfo.cubeCode;
										deletedCubes.Add(dc);
								}
						}
				}
				
		}
		
		/// <summary>
		/// Kills every player whose current row and column equal (x, y).
		/// </summary>
		public void checkPlayerFall(int x,int y){
				foreach (GameObject player in playerCubes) {
						Player playerScript=player.GetComponent<Player>();
						if(playerScript.pInfo.x==x && playerScript.pInfo.y==y){
								playerScript.die();
						}
				}
		}
		
		public void setAllPlayersFinish(){
				foreach (GameObject player in playerCubes) {
						Player playerScript=player.GetComponent<Player>();
						playerScript.finished=true;
				}
		}
		
		/// <summary>
		/// The level counts as cleared when every cube left in the grid is a finish cube or a
		/// broken "td"; for example, one "f" plus one living "o" gives false.
		/// </summary>
		public bool checkGameFinish(){
				bool isFinish=true;
				//searching all cubes each of them except finish and transfer should be die
				for (int i = 0; i < loadedLevel.height; i++) {
						for (int j = 0; j < loadedLevel.width; j++) {

								GameObject obj=platformCubes[i,j];
								if(obj!=null){
										Cube script=obj.GetComponent<Cube>();
										if(script.cubeInfo.cubeCode!="f"){
												if(script.cubeInfo.cubeCode=="td"){
														if(!script.isDied){
																isFinish=false;
																break;
														}
												}else{
														isFinish=false;
														break;
												}

										}

								}



						}
				}

				return isFinish;
		}

		public void gameOver(){
				// The guard makes repeat calls do nothing, so the kill sequence runs only once per
				// level.
				if(!isGameOver){
						//for animation all living cubes fall so send num to array for kill
						setAllPlayersFinish();
						killPlayer();
				}
				isGameOver=true;
		}
		public void gameOverPlayerFalled(){
				if(!isGameOver){
						//for animation all living cubes fall so send num to array for kill
						setAllPlayersFinish();
						// Returns to the level panel with no delay.
						goGameToLevel(0);
				}
				isGameOver=true;
		} 
		
		/// <summary>
		/// Sends every non-finish cube still in the grid toward the player nearest to it; with no
		/// players nothing happens.
		/// </summary>
		public void killPlayer(){
				
				for (int i = 0; i < loadedLevel.height; i++) {
						for (int j = 0; j < loadedLevel.width; j++) {

								GameObject cube=platformCubes[i,j];
								if(cube!=null){
										Cube script=cube.GetComponent<Cube>();
										if(script.cubeInfo.cubeCode!="f"){
										
												GameObject player= getNearestPlayer(cube.transform.position);
												if(player!=null){
														script.killPosition=player.transform.position;
														script.killPlayer();
												}


										}

								}
						}
				}



		}
		
		public void killPlayerAnimation(){
				foreach (GameObject player in playerCubes) {
						Player playerScript=player.GetComponent<Player>();
						playerScript.playKillParticle();
						playerScript.playKillSound();
				}
		}

		/// <summary>
		/// On equal distances the earlier player in the list wins, because the comparison is
		/// strict.
		/// </summary>
		public GameObject getNearestPlayer(Vector3 cubePosition){
				if(playerCubes.Count==1){
						return playerCubes[0].gameObject;
				}else if(playerCubes.Count>1){
						GameObject nearestPlayer=null;
						float lastDistance=float.MaxValue;
						foreach (GameObject player in playerCubes) {
								
								float distance=Vector3.Distance(cubePosition,player.transform.position);
								if(lastDistance>distance){
										nearestPlayer=player;
										lastDistance=distance;
								}
						}
						return nearestPlayer;
				}else{
						return null;
				}

		}

		
		public void nextLevel(){
				// Ignored after game over so a late finish cannot advance the level.
				if(isGameOver)return;
				setNewLevel(selectedLevel);
				setAllPlayersFinish();
				setLevelBackground();
		}
		
		public void nextLevelAdvertiseMain(){
				//Level before last level selected
				Camera.main.SendMessage("nextLevelAdvertise",levelController.LoadLevelData(selectedLevel-1));
		}
		
		public void gameOverAdvertiseMain(){
				//last level selected
				Camera.main.SendMessage("gameOverAdvertise",levelController.LoadLevelData(selectedLevel));
		}
		
		/// <summary>
		/// Called with the level just completed. First-time clears below the last level open button
		/// index level (the next level) and save progress. Clearing the last level plays the final
		/// sequence without raising lastLevel, and replaying an older level only transitions.
		/// </summary>
		public void setNewLevel(int level){
				if(lastLevel<level){
						if(level<numberOfLevels){
								openNewLevel(level);
								playerController.setLastLevel(level);
								lastLevel=level;
								goGameToGame();
								playFinishParticle();
								Camera.main.SendMessage("playBolumGecmeSound");
				 
						}else{
								//like alpha last level selected.
								playFinishParticle();
								MonoBehaviour.print("oyun bitti");
								//show all boxes to player and give compliments.
								goGameFinish();
						}
		
		
				}else{
						//if game is not going to new game
						goGameToGame();
						playFinishParticle();
						Camera.main.SendMessage("playBolumGecmeSound");
				}
		}
		
		
		private int getNumberOfLevel(){
				// Every asset under Resources/Levels counts as a level, so the folder should hold
				// only level files.
				UnityEngine.Object[]levels= Resources.LoadAll("Levels/");
				return levels.Length;
		}
	
		/// <summary>
		/// Shows buttons up to lastLevel and wires each one to its one-based level; with lastLevel
		/// 2, buttons 0-2 show levels 1-3.
		/// </summary>
		private void createLevelNumbers(){
		
				for(int i=0;i<levelButtons.Count;i++){
						
						// Copied per iteration because a for-loop variable is shared by every
						// lambda, which would otherwise all see the final value.
						int buttonNumber=i+1;
						if(lastLevel>=i){
								levelButtons[i].gameObject.SetActive(true);
						}else{
								levelButtons[i].gameObject.SetActive(false);
						}
						Button button=levelButtons[i];
						levelButtons[i].GetComponent<LevelButtonFade>().delayEnabled=true;
						button.onClick.AddListener(()=>{selectLevel(buttonNumber);});
				}
				 
		}
		
		/// <summary>
		/// levelNumber is a button index, so it shows level levelNumber+1 and must be less than
		/// levelButtons.Count.
		/// </summary>
		private void openNewLevel(int levelNumber){
				levelButtons[levelNumber].GetComponent<LevelButtonFade>().delayEnabled=false;
				levelButtons[levelNumber].GetComponent<LevelButtonFade>().openButtonWithoutAnimation();
				levelButtons[levelNumber].gameObject.SetActive(true);
		}

		private void selectLevel(int level){
				 
				// Clicks during a panel animation are ignored.
				if(!panelTransition.anyAnimation){
						isGameOver=false;
						selectedLevel=level;
						// Set before loadLevel, which decides on the intro animation from this
						// text; the list is indexed from 0, levels from 1.
						introductionText.text=selectedLanguage.introduction[level-1];
						loadLevel(level);
			
						
						if(introductionText.text.Trim().Length>0){
								goLevelToGameWithoutAnimation();
						}else{
								goLevelToGame();
						}
	
				}
		}
		
		/// <summary>
		/// Moves on to the level after the current one without starting a panel transition itself.
		/// </summary>
		public void selectLastLevel(){
				int currentLevel=selectedLevel+1;
				if(!panelTransition.anyAnimation){
						isGameOver=false;
						selectedLevel=currentLevel;
						introductionText.text=selectedLanguage.introduction[currentLevel-1];
						
						loadLevel(currentLevel);
				}
		}
		
		#region animation object functions
		
		public void hideAllObjects(){
		 
				foreach (GameObject player in playerCubes) {
						Player playerScript=player.GetComponent<Player>();
						playerScript.hidePlayer();
				}
				
				for(int i=0;i<loadedLevel.height;i++){
						for(int j=0;j<loadedLevel.width;j++){
								GameObject obj=platformCubes[i,j];
								if(obj!=null){
										Cube script= obj.GetComponent<Cube>();
										script.hideCube();
								}
						}
				}
		}
		
		/// <summary>
		/// Plays the particle on every finish cube still in the grid.
		/// </summary>
		public void playFinishParticle(){
				for(int i=0;i<loadedLevel.height;i++){
						for(int j=0;j<loadedLevel.width;j++){
								GameObject obj=platformCubes[i,j];
								if(obj!=null){
										Cube script= obj.GetComponent<Cube>();
										if(script.cubeInfo.cubeCode=="f"){
												script.finishParticle.Play();
										}
								}
						}
				}
		}
		#endregion

		#region animation function
		
		public void goLobbyToLevel(){
				 
				panelTransition.lobbyToLevelAnimation(1,1.5f);
		}
		
		public void goLevelToGame(){

				panelTransition.levelToGameAnimation(1,1);
		}
		
		public void goLevelToGameWithoutAnimation(){
				//this animation does nothing but it is fake animation for recording switch
				panelTransition.levelToGameWithoutAnimation();
		}
		
		
		/// <summary>
		/// Passes delay through to the transition; gameOverPlayerFalled uses 0.
		/// </summary>
		public void goGameToLevel(float delay){
				panelTransition.gameToLevelAnimation(1,1,delay);
		}
		
		public void goGameToGame(){
				panelTransition.gameToGameAnimation(1);
		}
		public void goGameFinish(){
				panelTransition.gameFinishAnimation();
		}
		
		#endregion

		#region panel operations
		/// <summary>
		/// Reloads the same level and unlocks at once when there is no intro text to wait for.
		/// </summary>
		public void restartGame(){
				isGameOver=false;
				loadLevel(selectedLevel);
				hideGameOverPanel();
				showGamePanel();
				unlockPlayerForNoIntroAnimation();
				
		}
		
		public void goLevelPanel(){
				// Cleared first so no objects remain when the level panel shows.
				clearPlatform();
				hideGameOverPanel();
				hideLobbyPanel();
				hideGamePanel();
				showLevelPanel();
		}
		
		public void goLobbyPanel(){
				hideGameOverPanel();
				hideLevelPanel();
				hideGamePanel();
				showLobbyPanel();
		}
		
		public void goGameOverPanel(){
				hideLevelPanel();
				hideLobbyPanel();
				showGamePanel();
				showGameOverPanel();
		}
		
		public void showLevelPanel(){
				levelObject.SetActive(true);
		}
		public void hideLevelPanel(){
				levelObject.SetActive(false);
		}
		
		public void showGameOverPanel(){
				gameOverObject.SetActive(true);
		}
		public void hideGameOverPanel(){
				gameOverObject.SetActive(false);
		}
		public void showLobbyPanel(){
				lobbyObject.SetActive(true);
		}
		public void hideLobbyPanel(){
				lobbyObject.SetActive(false);
		}
		public void showGamePanel(){
				gamePanel.SetActive(true);
		}
		
		public void hideGamePanel(){
				gamePanel.SetActive(false);
		}
		
		public void clearPlatform(){

				// Count taken up front; Destroy takes effect at the end of the frame, so child
				// indices do not shift during the loop.
				int objectCount=platform.transform.childCount;
				for (int i=0;i<objectCount;i++){
						Destroy(platform.transform.GetChild(i).gameObject);
				}
				// Grid methods must not run again until loadLevel builds a new grid.
				platformCubes=null;
				playerCubes.Clear();
				deletedCubes.Clear();
		}
		#endregion
		
		public void translateGame(){
		
		}
		
		/// <summary>
		/// Slides the background left by one level's share per level, clamped so its right edge
		/// never passes the screen edge. With width 3000, 30 levels and screen 800, each level is
		/// 100: level 5 gives -400, and level 26 gives -2500, clamped to -2200.
		/// </summary>
		public void setGameBackground(int levelNumber){

				float bgWidth=bgAnimatedImage.GetComponent<RectTransform>().sizeDelta.x;
				float pos=bgWidth/numberOfLevels;
				float total=(pos*(levelNumber-1))*(-1);

				float max=bgWidth-screenWidth;
				max=max*(-1);

				if(max>total){
						bgAnimatedImage.GetComponent<RectTransform>().anchoredPosition=new Vector2(max,0);
				}else{
						bgAnimatedImage.GetComponent<RectTransform>().anchoredPosition=new Vector2(total,0);
				}

		}
		
		public void calculateScreenSize(){
				// Uses the first of the three panels that reports a positive width.
				screenWidth=lobbyObject.GetComponent<RectTransform>().rect.width;
				if(screenWidth<=0){
						screenWidth=levelObject.GetComponent<RectTransform>().rect.width;
						if(screenWidth<=0){
								screenWidth=gamePanel.GetComponent<RectTransform>().rect.width;
						}
				}
		}

		/// <summary>
		/// Sizes the level scroll to show every unlocked level plus one more share, at least
		/// screenWidth+5 and at most the background width. With width 3000 and 30 levels: lastLevel
		/// 4 gives 600, raised to 805 on an 800 screen, while lastLevel 20 gives 2200.
		/// </summary>
		public void setLevelBackground(){
				float bgWidth=bgAnimatedImage.GetComponent<RectTransform>().sizeDelta.x;
				float pos=bgWidth/numberOfLevels;
				float localScrollWidth=pos*(lastLevel+2);
				float scrollWidth=0;
				if(localScrollWidth<bgWidth){
						if(localScrollWidth<screenWidth){
								scrollWidth=screenWidth+5;
						}else{
								scrollWidth=localScrollWidth;
						}
				}else{
						scrollWidth=bgWidth;
				}
				scrollContent.sizeDelta = new Vector2(scrollWidth,scrollContent.rect.height);
		}
		
		//call in level panel script esasually in when awakeing
		public void levelScrollRight(){

				// A normalized position of 1 is the right end, where the newest open level sits.
				if(selectedLevel==0 || selectedLevel>lastLevel){
						levelScrollRect.horizontalNormalizedPosition=1;
				}

		}
		
		public void atvSetLevelAgain(){
				// Sends the current level number to the main camera.
				Camera.main.SendMessage("atvSelectLevel",selectedLevel);
		}
		
		public void startCreditsAnimation(){
				creditsBgImage.GetComponent<CreditsAnimationUp>().startAnimation();
		}
		
		/// <summary>
		/// Debug dump: one line per row of cube codes, with "n" for empty cells.
		/// </summary>
		public void printCurrentLevel(){
				MonoBehaviour.print("*****************************************");
		for(int i=0;i<loadedLevel.height;i++){
				string row=string.Empty;
				for(int j=0;j<loadedLevel.width;j++){
						GameObject obj=platformCubes[i,j];
						if(obj!=null){
								Cube script= obj.GetComponent<Cube>();
								row=row+(script.cubeInfo.cubeCode+" ");
						}else{
								row=row+("n "); 
						}
				}
		MonoBehaviour.print(row);
		}
			MonoBehaviour.print("*****************************************");                                       
				                            
		} 
		
		/// <summary>
		/// Level 1 shows the hand, text, arrow and finish-cube arrows; every other level hides
		/// them.
		/// </summary>
		public void checkTutorial(){
				//hide all objects for tutorial text level and tutorial level
				if(selectedLevel==1){
						tutorialHand.gameObject.SetActive(true);
				 		tutorialText.gameObject.SetActive(true);
				 		tutorialArrow.gameObject.SetActive(true);
				}else{
						tutorialHand.gameObject.SetActive(false);
				 		tutorialText.gameObject.SetActive(false);
				 		tutorialArrow.gameObject.SetActive(false);	
				}
				 
				
				for(int i=0;i<loadedLevel.height;i++){
						for(int j=0;j<loadedLevel.width;j++){
								GameObject obj=platformCubes[i,j];
								if(obj!=null){
										Cube script= obj.GetComponent<Cube>();
										if(script.cubeInfo.cubeCode=="f"){
												//this object is finish point
												if(selectedLevel==1){
														//check tutorial level
														script.showArrow();
												}else{
														script.hideArrow();
												}
										}
								}
						}
				}
		}
		
		public void hideTutorial(){
				tutorialHand.gameObject.SetActive(false);
				tutorialText.gameObject.SetActive(false);
				tutorialArrow.gameObject.SetActive(false);
		}



}
