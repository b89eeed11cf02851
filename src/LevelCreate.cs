/*
 * Builds a level's grid of cubes under the platform object from JSON level data. Start loads the
 * level given by selectedLevelNumber, and loadLevel first clears the old children, then reads the
 * rows and calls createCube for every cell. createCube parses the cell string with
 * recognizeCubeType, instantiates a prefab placed by row and column, hands the parsed CubeInfo to
 * the prefab's Cube component and stores the object in platformCubes, indexed [row, column]. A
 * player cell also spawns a Player object, which is tracked in playerCubes; clearPlatform resets
 * both the grid and that list before any rebuild.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelCreate : MonoBehaviour {

    /**
     * platform
     */
    public GameObject platform;

	/**
	 * players
	 */
	private List<GameObject> playerCubes = new List<GameObject>();

    /**
     * platformCubes
     */
    private GameObject[,] platformCubes;

	/**
	 * selectedLanguage
	 */
	private LanguageDO selectedLanguage;

	/**
	 * loadedLevel
	 */
	private LevelDO loadedLevel;

	/**
	 * numberOfLevels
	 */
	private int numberOfLevels;

	/**
	 * levelController
	 */
	private LevelController levelController = new LevelController();

	/**
	 * prefabObjects
	 */
	private PrefabObjects prefabObjects = new PrefabObjects();

    /**
     * selectedLevel
     */
    private int selectedLevel;

	/**
	 * selectedLevelNumber
	 */
	public int selectedLevelNumber = 1;

	/**
	 * lastLevel
	 */
	private int lastLevel;

	/**
	 * createPlayer
	 */
	public bool createPlayer = true;



	// Use this for initialization
	void Start () {
		// Counts the level files before loading; the level shown first is selectedLevelNumber,
		// which can be set in the Inspector and is 1 by default.
		numberOfLevels = getNumberOfLevel();
		// load level data	
		loadLevel(selectedLevelNumber);
	}
	
	// Update is called once per frame
	void Update () {
	}

	/**
	 * loadLevel
	 */
	private void loadLevel(int levelNumber) {
		// clear
		clearPlatform();

		// load level data
		loadedLevel = levelController.LoadLevelData(levelNumber);
		
		// set width and height
		loadedLevel.height = loadedLevel.level.Count;
		// Width comes from the first row only, and the grid below is sized from it, so every row
		// needs the same number of cells as the first, and an empty level list fails here.
		loadedLevel.width = loadedLevel.level[0].row.Count;
		// set platform cubes
		platformCubes = new GameObject[loadedLevel.level.Count, loadedLevel.level[0].row.Count];

		// create cubes from level data
		int rowIndex = 0;
		// Rows map to negative z and columns to x: the cell in row 2, column 3 is placed at (3, 0,
		// -2).
		foreach(LevelRowDO row in loadedLevel.level) {
			int cubeIndex = 0;
			foreach(string cube in row.row) {
				createCube(cube, new Vector3(cubeIndex, 0, -1 * rowIndex));
				cubeIndex++;
			}
			rowIndex++;
		}
	}

	/**
	 * createCube
	 */
	private void createCube(string type, Vector3 position) {
		GameObject objectCube = null;

		// The cell is parsed first because the switch keys on the short code, not on the full
		// string from the level file.
		CubeInfo cubeInfo = recognizeCubeType(type);

		// A code with no case here, such as "e", leaves objectCube null.
		switch(cubeInfo.cubeCode) {
			case "p":
				// create player cube
				if(createPlayer) {
					// The player stands one unit above its floor cube, at y = 1, faces the level's
					// rotationY and receives the full cell string as its info code.
					GameObject player = Instantiate(prefabObjects.getPlayerObject(), new Vector3(position.x, 1, position.z), Quaternion.identity) as GameObject;
					player.transform.parent = platform.transform;
					player.transform.localPosition = new Vector3(position.x, 1, position.z);
					player.transform.localRotation = Quaternion.Euler(0, loadedLevel.rotationY, 0);
                    Player pl = player.GetComponent<Player>();
                    pl.pInfo.code = type;
					playerCubes.Add(player);
				}
				// The player's cell also gets a floor cube, and its code is rewritten to "o", so
				// the Cube component records an ordinary cube rather than a player.
				objectCube = Instantiate(prefabObjects.getOriginalObject(), new Vector3(position.x, 0, position.z), Quaternion.identity) as GameObject;
				objectCube.transform.parent = platform.transform;
				objectCube.transform.localPosition = new Vector3(position.x, 0, position.z);
				objectCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
				// convert cube type to "original cube"
				cubeInfo.cubeCode = "o";
				break;

			case "f":
				// create original cube
				objectCube = Instantiate(prefabObjects.getOriginalObject(), new Vector3(position.x, 0, position.z), Quaternion.identity) as GameObject;
				objectCube.transform.parent = platform.transform;
				objectCube.transform.localPosition = new Vector3(position.x, 0, position.z);
				objectCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
				break;

			case "o":
				// create original cube at top
				objectCube = Instantiate(prefabObjects.getOriginalObject(), new Vector3(position.x, 0, position.z), Quaternion.identity) as GameObject;
				objectCube.transform.parent = platform.transform;
				objectCube.transform.localPosition = new Vector3(position.x, 0, position.z);
				objectCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
				break;

			case "d":
				// create original cube with 2 health
				objectCube = Instantiate(prefabObjects.getOriginalObject(), new Vector3(position.x, 0, position.z), Quaternion.identity) as GameObject;
				objectCube.transform.parent = platform.transform;
				objectCube.transform.localPosition = new Vector3(position.x, 0, position.z);
				objectCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
				// Only the "d" code changes health here; every other code keeps the CubeInfo
				// default.
				cubeInfo.health =  2;
				break;

			case "b":
				// create original cube at top
				objectCube = Instantiate(prefabObjects.getOriginalObject(), new Vector3(position.x, 0, position.z), Quaternion.identity) as GameObject;
				objectCube.transform.parent = platform.transform;
				objectCube.transform.localPosition = new Vector3(position.x, 0, position.z);
				objectCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
				break;

			case "bc":
				// create original cube at top
				objectCube = Instantiate(prefabObjects.getOriginalObject(), new Vector3(position.x, 0, position.z), Quaternion.identity) as GameObject;
				objectCube.transform.parent = platform.transform;
				objectCube.transform.localPosition = new Vector3(position.x, 0, position.z);
				objectCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
				break;

			case "l":
				// create original cube at top
				objectCube = Instantiate(prefabObjects.getOriginalObject(), new Vector3(position.x, 0, position.z), Quaternion.identity) as GameObject;
				objectCube.transform.parent = platform.transform;
				objectCube.transform.localPosition = new Vector3(position.x, 0, position.z);
				objectCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
				break;

			case "n":
				// create original cube at top
				objectCube = Instantiate(prefabObjects.getOriginalObject(), new Vector3(position.x, 0, position.z), Quaternion.identity) as GameObject;
				objectCube.transform.parent = platform.transform;
				objectCube.transform.localPosition = new Vector3(position.x, 0, position.z);
				objectCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
				break;

			case "t":
				// create original cube at top
				objectCube = Instantiate(prefabObjects.getOriginalObject(), new Vector3(position.x, 0, position.z), Quaternion.identity) as GameObject;
				objectCube.transform.parent = platform.transform;
				objectCube.transform.localPosition = new Vector3(position.x, 0, position.z);
				objectCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
				break;

            case "td":
				// create original cube at top
				objectCube = Instantiate(prefabObjects.getOriginalObject(), new Vector3(position.x, 0, position.z), Quaternion.identity) as GameObject;
				objectCube.transform.parent = platform.transform;
				objectCube.transform.localPosition = new Vector3(position.x, 0, position.z);
				objectCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
				break;

            case "rm":
				objectCube = Instantiate(prefabObjects.getOriginalObject(), new Vector3(position.x, 0, position.z), Quaternion.identity) as GameObject;
				objectCube.transform.parent = platform.transform;
				objectCube.transform.localPosition = new Vector3(position.x, 0, position.z);
				objectCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
				break;

            case "tm":
				// Timer cells are the only ones built from the timer prefab; every other case here
				// uses the original cube prefab.
				objectCube = Instantiate(prefabObjects.getTimerObject(), new Vector3(position.x, 0, position.z), Quaternion.identity) as GameObject;
				objectCube.transform.parent = platform.transform;
				objectCube.transform.localPosition = new Vector3(position.x, 0, position.z);
				objectCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
				break;
			
		}

		// Empty cells ("e") skip this block, so nothing is configured for them and the grid stores
		// null in their slot.
		if(cubeInfo.cubeCode != "e") {

			// Connected cubes start hidden unless their connected code is "rm"; a hidden cube
			// still gets its CubeInfo and its grid slot.
			if(cubeInfo.cubeConnected) {
				if(cubeInfo.cubeConnectedCode == "rm") {
					// do nothing
				} else {
					objectCube.SetActive(false);
				}
			}

			// setting original cube	
			Cube originalCube = objectCube.GetComponent<Cube>();
			originalCube.cubeInfo = cubeInfo;
		}

		// Negating z recovers the row index, so position (3, 0, -2) is stored at platformCubes[2,
		// 3].
		platformCubes[(int) position.z * -1, (int) position.x] = objectCube;
	}

	/**
	 * recognize cube type
	 */
	public CubeInfo recognizeCubeType(string type) {

		CubeInfo cube = new CubeInfo();
		cube.cubeRealCode = type;
			
		// The string length selects the format; any length other than 1, 4, 9 or 14 returns a
		// CubeInfo with only cubeRealCode set.
		if(type.Length == 1) {
			// normal code
			cube.cubeCode = type;
		} else if (type.Length == 4) {
			// code with number
			cube.cubeCode = type.Substring(0, 2).TrimEnd('_');
			// For "b_05", characters 0-1 give "b_", trimmed to "b", and characters 2-3 parse to 5;
			// a pair that isn't numeric makes int.Parse throw.
			cube.cubeNumber = int.Parse(type.Substring(2, 2));
		} else if (type.Length == 9) {
			// code with number
			cube.cubeCode = type.Substring(0, 2).TrimEnd('_');
			cube.cubeNumber = int.Parse(type.Substring(2, 2));
			// code with connected cube
			cube.cubeConnectedCode = type.Substring(5, 2).TrimEnd('_');
			// In the nine-character form, character 4 is a separator, characters 5-6 are the
			// connected code and 7-8 its number: "l_01-rm02" yields code "l", number 1, connected
			// code "rm" and number 2, and the '-' marks the cube as connected.
			cube.cubeConnectedNumber = int.Parse(type.Substring(7, 2));

            if(type[4].Equals('-')) {
                // connected cube
                cube.cubeConnected = true;
                cube.isTimer = false;
            } else if(type[4].Equals('*')) {
                // timer cube
                cube.cubeConnected = false;
                cube.isTimer = true;
                // The timer form reads its remaining time from the same characters 7-8 that gave
                // cubeConnectedNumber, so both hold the same value; a separator that is neither
                // '-' nor '*' leaves both flags at their defaults.
                cube.timeRemain = float.Parse(type.Substring(7, 2));
            }

		} else if (type.Length == 14) {
			// timer cube
			cube.cubeCode = type.Substring(0, 2).TrimEnd('_');
			cube.cubeNumber = int.Parse(type.Substring(2, 2));
			// In the fourteen-character form the time sits at characters 7-8 and the connected
			// code and number at 10-11 and 12-13; without '*' at index 4, the flags and times keep
			// their defaults.
			if(type[4].Equals('*')) {
				cube.cubeConnected = true;
				cube.isTimer = true;
				cube.totalTime = float.Parse(type.Substring(7, 2));
				cube.timeRemain = float.Parse(type.Substring(7, 2));
			}
			// code with connected cube
			cube.cubeConnectedCode = type.Substring(10, 2).TrimEnd('_');
			cube.cubeConnectedNumber = int.Parse(type.Substring(12, 2));

		}
        return cube;

	}
	/**
	 * clear platform
	 */
    public void clearPlatform() {
        int objectCount = platform.transform.childCount;
        // Destroy only takes effect at the end of the frame, so childCount and GetChild(i) stay
        // valid while the loop runs.
        for(int i = 0; i < objectCount; i++) {
            Destroy(platform.transform.GetChild(i).gameObject);
        }
        // loadLevel allocates a fresh grid right after this reset.
        platformCubes = null;
		playerCubes = new List<GameObject>();
    }

	/**
	 * getNumberOfLevel
	 */
	private int getNumberOfLevel() {
		UnityEngine.Object[] levelFiles;
		// Every asset found under Levels is counted, so any other asset placed in that folder
		// raises the count too.
		levelFiles = Resources.LoadAll("Levels/");
		return levelFiles.Length;
	}
}
