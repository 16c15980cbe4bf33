/*
 * Drives one pilgrim. Each frame while alive, it moves along the model's forward axis, tells the
 * tile ahead when it crosses a cell boundary, and tells the tile under it that it is there. Tile
 * types call back into Killed or ArrivedAtObjective, which report to LevelManager.instance, play a
 * random clip and destroy the pawn. Grid coordinates map 2D x/y to world x/z.
 */
using UnityEngine;

public class PawnScript : MonoBehaviour
{
    public Transform modelTransform;
    Vector3 lastPos;
	public bool isGood;

	public AudioClip[] pawnEnters;
	public AudioClip[] pawnExits;
	public AudioClip[] pawnDies;


    bool pawnAlive = true;

    public float velocity = .2f;

    /// <summary>
    /// The setter rotates the model, not this transform, and MovePawnForward follows the model's
    /// forward.
    /// </summary>
    public Vector2 Direction
    {
        get
        {
            Vector2 direction = Vector2.zero;

            direction.x = modelTransform.forward.x;
            direction.y = modelTransform.forward.z;

            return direction;
        }
        set
        {
            Vector3 forward = Vector3.zero;

            forward.x = value.x;
            forward.y = 0;
            forward.z = value.y;

            modelTransform.forward = forward;
        }
    }

    void Start()
    {

    }

    void Update()
    {
        // lastPos must still hold the previous frame's position when CallDestinationTile compares
        // it, so it is saved last.
        if (pawnAlive)
        {
            MovePawnForward();
            CallDestinationTile();
            CallCurrentTile();
            SavePreviousFramePos();
        }
        
    }

    private void MovePawnForward()
    {
        Vector3 pawnForwardDirection = modelTransform.forward;
        // Moves velocity units per second toward a point one unit ahead; MoveTowards never
        // overshoots it.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + pawnForwardDirection, velocity * Time.deltaTime);
    }

    private void SavePreviousFramePos()
    {
        lastPos = transform.position;
    }

    private void CallDestinationTile()
    {
        // Floor changes at integer coordinates, which are tile centres because tiles are found by
        // rounding. Moving +x from 2.9 to 3.05 notifies the tile at round(4.05) = 4 once.
        if (Mathf.Floor(lastPos.x) != Mathf.Floor(transform.position.x) || Mathf.Floor(lastPos.z) != Mathf.Floor(transform.position.z))
        {
			if (GameManager.Instance.map.GetTile (TargetTile ()).IsOn) {
				GameManager.Instance.map.GetTile (TargetTile ()).Type.PawnStartsTowards (this);

			}
        }
    }

    private void CallCurrentTile()
    {
		if (GameManager.Instance.map.GetTile(CurrentTile()).IsOn) {
			GameManager.Instance.map.GetTile (CurrentTile()).Type.PawnEnters (this);
		}
    }

    private Vector2 TargetTile()
    {
        return new Vector2(Mathf.Round(transform.position.x + modelTransform.forward.x), Mathf.Round(transform.position.z + modelTransform.forward.z));
    }
    private Vector2 CurrentTile()
    {
        return new Vector2(Mathf.Round(transform.position.x), Mathf.Round(transform.position.z));
    }

    public Vector2 PawnTile()
    {
        Vector2 currentTile = Vector2.zero;

        currentTile.x = Mathf.Round(transform.position.x);
        currentTile.y = Mathf.Round(transform.position.z);

        return currentTile;
    }

    public void Killed()
    {
        LevelManager.instance.PawnKilled(this);
		PlayRandomMusic (pawnDies);
        Destroy(gameObject);
    }

    public void ArrivedAtObjective(TileType objectiveTileType)
    {
		if (isGood) {
			PlayRandomMusic (pawnExits);
			LevelManager.instance.PawnArrivedObjective ();
		} else {
			LevelManager.instance.BadPawnEnteredObjective ();
		}

        Destroy(gameObject);
    }

	public void DarkenShader(bool toDarken)
	{
		if (toDarken) {
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in renderers) {
				// Reading material gives each renderer its own copy; halving green and blue and
				// forcing red to 1 tints bad pawns red.
				Color color = r.material.color;
				color.b *= 0.5f;
				color.g *= 0.5f;
				color.r = 1f;

			
				r.material.color = color;
			}

		}
		
	}


	void PlayRandomMusic(AudioClip[] options)
	{
        // Integer Random.Range excludes the upper bound, so the array needs at least one clip. The
        // sound plays at the camera, not at the pawn.
        AudioSource.PlayClipAtPoint(options[Random.Range (0, options.Length)], Camera.main.transform.position);
	}
}
