/*
 * Runs the character selection screen while GameplayData.Offgame is true. Scenery blocks scroll
 * toward negative z and wrap around, and each player's selection model moves back and forth along
 * z from its initial position. Left and right input events move the focus between players, and a
 * click-to-play event locks the choice and sends the focused model forward. Race start hides the
 * selection models; race end restores them, their positions and the focus. Start must run
 * initBlocks and initPlayers before reset, which uses the chosen block list and the per-player
 * move state.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectionManager : MonoBehaviour
{
	/// <summary>
	/// Per-player motion state. The model lerps toward targetPos with a factor of speed times the
	/// fixed step, and speed ramps toward targetSpeed.
	/// </summary>
	private sealed class PlayerMoves
	{
		public bool isMoving;
		public bool isMovingForward;
		public Vector3 targetPos;
		public float targetSpeed;
		public float speed;
	
		public PlayerMoves()
		{
			Reset();
		}

		public void Reset()
		{
			isMoving = false;
			isMovingForward = true;
			targetPos = Vector3.zero;
			targetSpeed = 0;
			speed = 0;
		}
	}

	#region VARIABLES

	// Players
	private List<PlayerMoves> playersMoves;
	private int focusedPlayer;
	/// <summary>
	/// Time of the last focus change; the focused player waits 0.5 s after it before starting a new
	/// move.
	/// </summary>
	private float focusedTime;

	// Scenary
	public GameObject selectionScenaryLand;
	public List<GameObject> selectionBlocksLand;
	public GameObject selectionScenaryAir;
	public List<GameObject> selectionBlocksAir;
	
	/// <summary>
	/// Refers to either the land or the air list, as chosen in initBlocks.
	/// </summary>
	private List<GameObject> selectionBlocks;
	private float blockMinZ;
	private float blockMaxZ;

	public float blocksSpeed = 20;
	private float blockLength = 100;
	private float blockLowDist = -0.05f;

    private bool selectedToPlay;

	#endregion

    #region UNITY_METHODS

    private void Start()
    {
		initBlocks();
		initPlayers();
        reset();
		focusOnPlayer(0);
    }

	// Time
	private void FixedUpdate()
	{
		if(GameplayData.Offgame)
		{
			updateBlocks();
			updatePlayers();
		}
	}

    #endregion

	#region EVENTS
	private void OnEnable()
	{
        addListeners();
    }

    

    private void OnDisable()
	{
        removeListeners();
	}

    private void addListeners()
    {
        EventManager.StartRace += startRaceHandler;
        EventManager.EndRace += endRunningHandler;

        EventManager.SelectionInputKey += selectionInputKeyHandler;


        EventManager.ClickToPlay += clickToPlayHandler;
    }

    private void removeListeners()
    {
        EventManager.StartRace -= startRaceHandler;
        EventManager.EndRace -= endRunningHandler;

        EventManager.SelectionInputKey -= selectionInputKeyHandler;


        EventManager.ClickToPlay -= clickToPlayHandler;
    }

	#endregion
	
	#region INIT


	private void reset()
	{
        selectedToPlay = false;

        enableSelectionPlayers();
        setBlocksIniPos();
		setPlayersIniPos();
	}

	private void startRaceHandler(object sender, System.EventArgs e)
	{
		disableSelectionPlayers();
	}
	
	private void endRunningHandler(object sender, System.EventArgs e)
	{
		reset();
		focusOnPlayer(focusedPlayer);
        // Screen names use a two-digit, one-based player number: focusedPlayer 4 logs
        // MainMenu_Player05 and 9 logs MainMenu_Player10.
        AlleTro.Bridge.logScreenGoogleAnalytics("MainMenu_Player" + ((focusedPlayer + 1 < 10) ? "0" : string.Empty) + (focusedPlayer + 1), null);

    }

	#endregion

	#region INPUT

	private void selectionInputKeyHandler(object sender, SelectionInputKeyEventArgs e)
	{
        if (!selectedToPlay)
        {
            // Focus does not wrap. At either end focusOnPlayer ignores the out-of-range index, and
            // the same screen name is logged again.
            if (e.InputAction == InputAction.Left)
            {
                focusOnPlayer(focusedPlayer - 1);
            }
            else if (e.InputAction == InputAction.Right)
            {
                focusOnPlayer(focusedPlayer + 1);
            }
            AlleTro.Bridge.logScreenGoogleAnalytics("MainMenu_Player" + ((focusedPlayer + 1 < 10) ? "0" : string.Empty) + (focusedPlayer + 1), null);
        }
    }
	
	private void focusOnPlayer(int playerInd)
	{
		if(playerInd >= 0 && playerInd < playersMoves.Count)
		{
			focusedPlayer = playerInd;
			focusedTime = Time.time;
            
            EventManager.OnFocusPlayer(focusedPlayer);
		}
	}

    private void clickToPlayHandler(object sender, System.EventArgs e)
    {
        selectToPlay();
    }

    private void selectToPlay()
    {
        selectedToPlay = true;

        EventManager.OnSelectToPlay(focusedPlayer, 2f);
        // Sends the focused model 30 units past its current target, with target speed 10 and speed
        // starting from 0.
        setMove(focusedPlayer, true, playersMoves[focusedPlayer].targetPos + new Vector3(0, 0, 30), 10, 0);
    }

    #endregion

    #region SCENARY

    private void initBlocks()
	{
        // Scenary
        if (CoreConfig.Instance.gameEnvironment == GameEnvironment.Land)
        {
            selectionScenaryLand.SetActive(true);
            selectionScenaryAir.SetActive(false);
            selectionBlocks = selectionBlocksLand;
        }
        else if (CoreConfig.Instance.gameEnvironment == GameEnvironment.Air)
        {
            selectionScenaryLand.SetActive(false);
            selectionScenaryAir.SetActive(true);
            selectionBlocks = selectionBlocksAir;

        }

        // Max min
        blockMinZ = -selectionBlocks.Count * blockLength;
		blockMaxZ = blockMinZ + selectionBlocks.Count * blockLength;
	}
	
	private void setBlocksIniPos()
	{
		// Lays the blocks end to end from blockMinZ, slightly below zero height; with 3 blocks, z
		// is -300, -200 and -100.
		float z = blockMinZ;
		for(int i = 0; i < selectionBlocks.Count; i++)
		{
			selectionBlocks[i].transform.localPosition = new Vector3(0, blockLowDist, z);
			z += blockLength;
		}
	}

	private void updateBlocks()
	{
		for(int i = 0; i < selectionBlocks.Count; i++)
		{
			selectionBlocks[i].transform.localPosition -= new Vector3(0, 0, blocksSpeed * Time.fixedDeltaTime);
			// A block that passes blockMinZ jumps by the whole span to the other end; for example,
			// -300.4 becomes -0.4, so the row stays unbroken.
			if(selectionBlocks[i].transform.localPosition.z < blockMinZ)
			{
				selectionBlocks[i].transform.localPosition += new Vector3(0, 0, blockMaxZ - blockMinZ);
			}
		}
	}
	
	#endregion

	#region PLAYERS
	private void enableSelectionPlayers()
	{
		for(int i = 0; i < CoreConfig.Instance.players.Count; i++)
		{
            CoreConfig.Instance.players[i].playerSelection.SetActive(true);
		}
	}
	
	private void disableSelectionPlayers()
	{
		for(int i = 0; i < CoreConfig.Instance.players.Count; i++)
		{
            CoreConfig.Instance.players[i].playerSelection.SetActive(false);
        }
	}
	
	private void initPlayers()
	{
		// One move state per configured player, in the same order, so indices match
		// CoreConfig.Instance.players.
		playersMoves = new List<PlayerMoves>(CoreConfig.Instance.players.Count);
		for(int i = 0; i < CoreConfig.Instance.players.Count; i++)
		{
			playersMoves.Add(new PlayerMoves());
		}
	}

	private void setPlayersIniPos()
	{
		for(int i = 0; i < CoreConfig.Instance.players.Count; i++)
		{
            CoreConfig.Instance.players[i].playerSelection.transform.position = CoreConfig.Instance.players[i].iniSelectionPosition;
            CoreConfig.Instance.players[i].playerSelection.transform.rotation = Quaternion.identity;

            // After Reset, isMovingForward is true, so each player's first move is backward toward
            // 0.1 behind its initial position.
            playersMoves[i].Reset();
        }
	}
	
	private void updatePlayers()
	{
		// Each step first starts new moves, then advances moving players, then stops those within
		// 0.2 of their target.
		startingPlayerMoves();
		updatePlayerMoves();
		endingPlayerMoves();
	}
	
	#region MOVE

	private void startingPlayerMoves()
	{
		for(int i = 0; i < playersMoves.Count; i++)
		{
			// Each new move reverses the last direction. Forward targets are 3.5 ahead of the
			// initial position for the focused player and 8 for the others; backward targets are
			// 0.1 behind it. For the focused player, a backward move is replaced by a forward one
			// on the next step.
			if(wantsToMove(i))
			{
				// Move
				bool forwardMove = !playersMoves[i].isMovingForward;
				setMove(i, forwardMove, moveTo(i, forwardMove ? ((i == focusedPlayer) ? 3.5f : 8f) : -0.1f), moveTargetSpeed(forwardMove), 0);
			}
		}
	}

	private void updatePlayerMoves()
	{
		for(int i = 0; i < playersMoves.Count; i++)
		{
			if(playersMoves[i].isMoving)
			{
				updateSpeed(i);
				Transform playerTransform = CoreConfig.Instance.players[i].playerSelection.transform;
                // A Lerp factor of speed times the fixed step covers that fraction of the
                // remaining gap each step, so the model slows as it closes in; at speed 0 it stays
                // put.
                playerTransform.position = Vector3.Lerp(playerTransform.position, playersMoves[i].targetPos, playersMoves[i].speed * Time.fixedDeltaTime);
			}
		}
	}
	
	private void endingPlayerMoves()
	{
		for(int i = 0; i < playersMoves.Count; i++)
		{
			if(playersMoves[i].isMoving && reachedDestiny(i))
			{
				playersMoves[i].isMoving = false;
			}
		}
	}
	
	private bool wantsToMove(int nPlayer)
	{
		// Non-focused players start a move whenever idle. The focused one starts only after 0.5 s
		// of focus, and then whenever it is idle or not heading forward.
		return 
			(nPlayer != focusedPlayer && !playersMoves[nPlayer].isMoving) 
			|| 
			(nPlayer == focusedPlayer && (Time.time - focusedTime) > 0.5f && (!playersMoves[nPlayer].isMovingForward || !playersMoves[nPlayer].isMoving));
	}
	
	private void setMove(int nPlayer, bool forward, Vector3 targetPos, float targetSpeed, float speed)
	{
		playersMoves[nPlayer].isMoving = true;
		playersMoves[nPlayer].isMovingForward = forward;
		playersMoves[nPlayer].targetPos = targetPos;
		playersMoves[nPlayer].targetSpeed = targetSpeed;
		playersMoves[nPlayer].speed = speed;
	}
	
	private Vector3 moveTo(int nPlayer, float dist)
	{
		return CoreConfig.Instance.players[nPlayer].iniSelectionPosition + new Vector3(0, 0, dist);
	}

	private float moveTargetSpeed(bool forward)
	{
		// Forward moves get a target speed between 5 and 6; backward moves get 0.3.
		return forward ? Random.Range(5f, 6f) : 0.3f;
	}

	private void updateSpeed(int nPlayer)
	{
		// Speed rises 0.01 per fixed step while below targetSpeed; for example, going from 0 to
		// 5.5 takes 550 steps. At or above target and near the destination (within 2 forward, 0.5
		// backward), it falls by 0.05 forward or 0.001 backward, and is set to 0.1 once at or
		// below that.
		if(playersMoves[nPlayer].speed < playersMoves[nPlayer].targetSpeed)
		{
			playersMoves[nPlayer].speed += 0.01f;
		}
		else if(nearDestiny(nPlayer))
		{
			float minSpeed = 0.1f;
			if(playersMoves[nPlayer].speed > minSpeed)
			{
				playersMoves[nPlayer].speed -= playersMoves[nPlayer].isMovingForward ? 0.05f : 0.001f;
			}
			else
			{
				playersMoves[nPlayer].speed = minSpeed;
			}
		}
	}
	
	private bool reachedDestiny(int nPlayer)
	{
		// A move ends within 0.2 units of the target, so the model stops short of targetPos rather
		// than exactly on it.
		return Vector3.Distance(CoreConfig.Instance.players[nPlayer].playerSelection.transform.position, playersMoves[nPlayer].targetPos) < 0.2f;
	}
	
	private bool nearDestiny(int nPlayer)
	{
		return Vector3.Distance(CoreConfig.Instance.players[nPlayer].playerSelection.transform.position, playersMoves[nPlayer].targetPos) < (playersMoves[nPlayer].isMovingForward ? 2 : 0.5f);
	}

	#endregion
}
	#endregion
