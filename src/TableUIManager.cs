/*
 * Controls the table's look for four seats. Awake fills seat-highlight quads and TurnLightUIManger
 * lights, each array indexed by GamePlayer.E_POSITION, and then applies the table theme. SetTurn
 * shows the quad and starts the blinking light for one seat while turning off the rest. SetCall,
 * SetPass and ResetLight forward to the given seat's light.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableUIManager : MonoBehaviour {
	const string TAG = "TableUIManager";

	private static TableUIManager m_instance;
	public static TableUIManager instance
	{
		get
		{
			if(!m_instance){
				m_instance = FindObjectOfType<TableUIManager>();
			}

			return m_instance;
		}
	}

	/// <summary>
	/// Both arrays hold four slots; SetTurn and Reset loop over indices 0 to 3, matching the four
	/// positions filled in Awake.
	/// </summary>
	Transform[] Quids = new Transform[4];
	/// <summary>
	/// Element 0 of each texture array is used for GREEN and element 1 for PURPLE.
	/// </summary>
	public Texture[] textureA = new Texture[2];
	public Texture[] textureB = new Texture[2];

	TurnLightUIManger[] TurnLight = new TurnLightUIManger[4];

	public Sprite[] TimeBar = new Sprite[2];


	// Use this for initialization
	void Awake () {
		Quids[(int)GamePlayer.E_POSITION.HOME] = transform.FindChild("Quad_Sun");
		Quids[(int)GamePlayer.E_POSITION.LEFT]= transform.FindChild("Quad_Moon");
		Quids[(int)GamePlayer.E_POSITION.FRONT]= transform.FindChild("Quad_Star");
		Quids[(int)GamePlayer.E_POSITION.RIGHT] = transform.FindChild("Quad_Cloud");

		TurnLight[(int)GamePlayer.E_POSITION.HOME] = transform.FindChild("table").FindChild("Object010").FindChild("HOME").GetComponent<TurnLightUIManger>();
		TurnLight[(int)GamePlayer.E_POSITION.LEFT] = transform.FindChild("table").FindChild("Object010").FindChild("LEFT").GetComponent<TurnLightUIManger>();
		TurnLight[(int)GamePlayer.E_POSITION.FRONT] = transform.FindChild("table").FindChild("Object010").FindChild("FRONT").GetComponent<TurnLightUIManger>();
		TurnLight[(int)GamePlayer.E_POSITION.RIGHT] = transform.FindChild("table").FindChild("Object010").FindChild("RIGHT").GetComponent<TurnLightUIManger>();

		SetTableThema();
	}

	internal void SetTableThema()
	{
		// Object008 takes texture A in material 1 and B in material 2, while Object010 takes them
		// swapped. The time bar sprite follows the theme. Any other theme value leaves the table
		// unchanged.
		switch( GD.g_eTableThema ) {
		case E_TABLE_TYPE.GREEN:
			Material[]a = transform.FindChild("table").FindChild("Object008").renderer.materials;
			a[1].SetTexture(0,textureA[0]);
			a[2].SetTexture(0,textureB[0]);
			a = transform.FindChild("table").FindChild("Object010").renderer.materials;
			a[2].SetTexture(0,textureA[0]);
			a[1].SetTexture(0,textureB[0]);
			transform.FindChild("table").FindChild("Object010").FindChild("Canvas").FindChild("TimeBar")
				.GetComponent<Image>().sprite = TimeBar[0];
			break;
		case E_TABLE_TYPE.PURPLE:
			a = transform.FindChild("table").FindChild("Object008").renderer.materials;
			a[1].SetTexture(0,textureA[1]);
			a[2].SetTexture(0,textureB[1]);
			a = transform.FindChild("table").FindChild("Object010").renderer.materials;
			a[2].SetTexture(0,textureA[1]);
			a[1].SetTexture(0,textureB[1]);
			transform.FindChild("table").FindChild("Object010").FindChild("Canvas").FindChild("TimeBar")
				.GetComponent<Image>().sprite = TimeBar[1];
			break;
		}
	}

	internal void SetTurn( GamePlayer.E_POSITION ePos )
	{					
		GD.LOG(TAG, "SetTurn "+ePos.ToString());
		// Only the seat whose position value equals i is lit; for example, position value 2 makes
		// Quids[2] visible and starts light 2 blinking, and every other seat goes dark.
		for( int i=0; i<4; i++ )
		{
			if( (int)ePos == i )
			{
				Quids[i].renderer.enabled = true;
				TurnLight[i].SetTurn(true);
			}
			else
			{
				Quids[i].renderer.enabled = false;
				TurnLight[i].SetTurn(false);
			}
		}
	}

	internal void Reset()
	{
		// Only the turn lights are reset; the seat quads keep their current visibility.
		for( int i=0; i<4; i++ )
		{
			TurnLight[i].ResetLight();
		}
	}

	internal void SetCall(GamePlayer.E_POSITION ePos, float time)
	{
		GD.LOG(TAG, "SetCall "+ePos.ToString());
		// The time argument is not passed on; only the seat's light changes.
		TurnLight[(int)ePos].SetCall();
	}

	internal void SetPass(GamePlayer.E_POSITION ePos, float time)
	{
		GD.LOG(TAG, "SetPass "+ePos.ToString());
		TurnLight[(int)ePos].SetPass();
	}

	internal void ResetLight(GamePlayer.E_POSITION ePos)
	{
		GD.LOG(TAG, "ResetLight " + ePos.ToString());
		TurnLight[(int)ePos].ResetLight();
	}
}
