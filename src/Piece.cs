/*
 * Plays a tile's queued animations one at a time from Update. Each PieceAnimation step starts
 * iTween moves, rotations or fades, then completes once its own time has elapsed, firing sounds,
 * highlight state, camera shake and effects. Two model layouts are handled: when m_bNewPieceType
 * is set, the visible parts are the children Box001 and Object001; otherwise materials 0 to 2 of
 * this object's own renderer are used. Mouse handlers let tiles on the MyPai layer be dragged
 * sideways between hand slots 0 and 12, or clicked to toggle selection, with a tutorial gate. The
 * last-tile methods queue a delay and a half-turn flip whose completion callback swaps the face
 * texture and then either finishes the spin or fades the tile out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Piece : MonoBehaviour {

    /// <summary>
    /// Flipped by SetSelect; true once the owning GamePlayer has been told through SelectPai, false
    /// after DeselectPai.
    /// </summary>
    [HideInInspector]
	public bool m_bSelect;
    /// <summary>
    /// Tile data whose m_eMuni picks the face colour and the flip outcome, and whose m_nNumber
    /// staggers the end-game fade.
    /// </summary>
    public Pai pai;

    /// <summary>
    /// Last state applied by SetPieceState; OnCompleteAnimation compares against it so an unchanged
    /// state is not re-applied.
    /// </summary>
    private PieceAnimation.E_PIECE_STATE m_PieceState;

    /// <summary>
    /// Steps waiting to play; AddAmimation enqueues them and only Update dequeues, so they play in
    /// enqueue order.
    /// </summary>
    public Queue<PieceAnimation> PieceAnimationQueue;
    /// <summary>
    /// Step in progress; null means idle, which is what lets Update start the next one.
    /// </summary>
    public PieceAnimation m_CuruntAnimation;
    /// <summary>
    /// Seconds spent in the current step, reset to 0 whenever a step starts.
    /// </summary>
    private float m_AniTime;

    /// <summary>
    /// Set on mouse down and cleared on mouse up; OnMouseDrag only moves the tile while it is true.
    /// </summary>
    [HideInInspector]
    public bool m_bDrag;
    /// <summary>
    /// Cleared on mouse down; if it is true at mouse up, the gesture counts as a drag and selection
    /// is not toggled.
    /// </summary>
    [HideInInspector]
    public bool m_bDragChange;

    /// <summary>
    /// Chooses between the child-object layout (true) and the three-material single renderer
    /// (false) in every texture, fade and flip branch.
    /// </summary>
    internal bool m_bNewPieceType;


    /// <summary>
    /// Highlight overlay from the required child "Gradation"; switched by SetPieceState.
    /// </summary>
    AnimationSpriteSheet gradation;
    /// <summary>
    /// Stays null when there is no Canvas_Finger child, so every use checks it first.
    /// </summary>
    FingerAnimation finger;


	// Use this for initialization
    void Awake()
    {
        // Created lazily here, in Update and in AddAmimation, so steps added before Awake are kept
        // rather than replaced.
        if (PieceAnimationQueue == null)
        {
            PieceAnimationQueue = new Queue<PieceAnimation>();
        }

        // Unlike the finger lookup there is no null check, so every piece must have a Gradation
        // child.
        gradation = transform.FindChild("Gradation").GetComponent<AnimationSpriteSheet>();

        if (transform.FindChild("Canvas_Finger") != null)
        {
            finger = transform.FindChild("Canvas_Finger").FindChild("Panel_Finger").GetComponent<FingerAnimation>();
        }
    }

    void Start () {
       
	}

    /// <summary>
    /// Must be called before textures or fades are applied, since those branch on this flag.
    /// </summary>
    internal void SetPieceType(bool b)
    {
        m_bNewPieceType = b;
    }

    /// <summary>
    /// Runs as the oncomplete of the second half-turn and snaps the tile to exactly (0,0,0) after
    /// the two half rotations.
    /// </summary>
    public void OnCompleteLastPaiFinish()
    {
        transform.eulerAngles = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Runs as iTween's oncomplete for the first half of a LASTPAI_ROTATE step, so the face texture
    /// is swapped at the halfway point of the flip.
    /// </summary>
    public void OnCompleteLastPai() 
    {
        // The parameterless overload keeps the current alpha, so a tile that is faded out stays
        // faded until the fades below change it.
        SetTexture();
        // The halves use m_Time / 2 of the step still in progress; with the step time of 1 set by
        // SetLastPai, this runs at 0.5 s, before Update clears the step at 1 s.
        if (m_CuruntAnimation == null)
        {
            return;
        }


        if (m_bNewPieceType)
        {
            Material material0 = transform.FindChild("Box001").renderer.materials[0];
            Material material1 = transform.FindChild("Object001").renderer.materials[0];
            // A tile with a suit turns the remaining half (180 of 360 degrees over 0.5 s); a tile
            // without one stops facing backwards and fades out instead.
            if (pai.m_eMuni != E_MUNI.NONE)
            {
                iTween.RotateAdd(gameObject, iTween.Hash("amount", m_CuruntAnimation.m_TargerRotaton / 2.0f, "time", m_CuruntAnimation.m_Time / 2.0f, "oncomplete", "OnCompleteLastPaiFinish"));
                // Only a partly transparent tile is switched to a transparent shader and faded
                // back up to full alpha.
                if (material0.color.a != 1)
                {
                    material0.shader = Shader.Find("Transparent/Diffuse");
                    material1.shader = Shader.Find("Transparent/Diffuse");
                    
                    iTween.FadeTo(transform.FindChild("Box001").gameObject, iTween.Hash("alpha", 1, "time", m_CuruntAnimation.m_Time / 2.0f, "includechildren", false));
                    iTween.FadeTo(transform.FindChild("Object001").gameObject, iTween.Hash("alpha", 1, "time", m_CuruntAnimation.m_Time / 2.0f, "includechildren", false));
                }
            }
            else
            {
                // No second rotation is queued here, so the tile is left at 180 degrees while both
                // parts fade to alpha 0.
                transform.eulerAngles = new Vector3(0, 180, 0);

                material0.shader = Shader.Find("Transparent/Diffuse");
                material1.shader = Shader.Find("Transparent/Diffuse");
                iTween.FadeTo(transform.FindChild("Box001").gameObject, iTween.Hash("alpha", 0, "time", m_CuruntAnimation.m_Time / 2.0f, "includechildren", false));
                iTween.FadeTo(transform.FindChild("Object001").gameObject, iTween.Hash("alpha", 0, "time", m_CuruntAnimation.m_Time / 2.0f, "includechildren", false));
            }
        }
        else
        {
            if (pai.m_eMuni != E_MUNI.NONE)
            {
                iTween.RotateAdd(gameObject, iTween.Hash("amount", m_CuruntAnimation.m_TargerRotaton / 2.0f, "time", m_CuruntAnimation.m_Time / 2.0f, "oncomplete", "OnCompleteLastPaiFinish"));

                // The single-renderer layout fades the whole object, with materials 0 and 1 given
                // different transparent shaders first.
                if (renderer.materials[0].color.a != 1)
                {
                    renderer.materials[0].shader = Shader.Find("Transparent/Diffuse");
                    renderer.materials[1].shader = Shader.Find("Transparent/VertexLit");
                    iTween.FadeTo(gameObject, iTween.Hash("alpha", 1, "time", m_CuruntAnimation.m_Time / 2.0f, "includechildren", false));
                }
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 180, 0);

                renderer.materials[0].shader = Shader.Find("Transparent/Diffuse");
                renderer.materials[1].shader = Shader.Find("Transparent/VertexLit");
                iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", m_CuruntAnimation.m_Time / 2.0f, "includechildren", false));
            }
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (PieceAnimationQueue == null)
        {
            PieceAnimationQueue = new Queue<PieceAnimation>();
        }
        // A new step starts only when none is running, so steps never overlap.
        if (m_CuruntAnimation == null && PieceAnimationQueue.Count != 0)
        {
            m_CuruntAnimation = PieceAnimationQueue.Dequeue();
            m_AniTime = 0;
            // WAIT starts no tween and only occupies its time, which is how the delays queued
            // elsewhere are made.
            switch (m_CuruntAnimation.m_eState)
            {
                case PieceAnimation.E_STATE.WAIT:
                    break;
                case PieceAnimation.E_STATE.MOVE:
                    iTween.MoveTo(gameObject, iTween.Hash("position", m_CuruntAnimation.m_TargetPosition, "time", m_CuruntAnimation.m_Time));
                    break;
                case PieceAnimation.E_STATE.ROTATE:
                    iTween.RotateAdd(gameObject, iTween.Hash("amount", m_CuruntAnimation.m_TargerRotaton, "time", m_CuruntAnimation.m_Time));
                    break;
                case PieceAnimation.E_STATE.ROTATE_MOVE:
                    iTween.MoveTo(gameObject, iTween.Hash("position", m_CuruntAnimation.m_TargetPosition, "time", m_CuruntAnimation.m_Time));
                    // Both tweens start together and share the step time, so movement and rotation
                    // finish together.
                    iTween.RotateAdd(gameObject, m_CuruntAnimation.m_TargerRotaton, m_CuruntAnimation.m_Time);
                    break;
                case PieceAnimation.E_STATE.MOVE_PATH:
                    iTween.MoveTo(gameObject, iTween.Hash("path", m_CuruntAnimation.m_Path, "time", m_CuruntAnimation.m_Time));
                    break;
                // Only the first half turns here; OnCompleteLastPai continues the flip.
                case PieceAnimation.E_STATE.LASTPAI_ROTATE:
                    iTween.RotateAdd(gameObject, iTween.Hash("amount", m_CuruntAnimation.m_TargerRotaton / 2.0f, "time", m_CuruntAnimation.m_Time / 2.0f, "oncomplete", "OnCompleteLastPai"));
                    break;
            }
            // Fades are independent of motion, so one step can both move and fade. Only FADE_IN
            // schedules OnCompleteFade to restore the opaque shaders; FADE_OUT leaves the
            // transparent ones in place.
            switch (m_CuruntAnimation.m_eFadeState)
            {
                case PieceAnimation.E_FADE_STATE.FADE_IN:
                    if (m_bNewPieceType)
                    {
                        Material material0 = transform.FindChild("Box001").renderer.materials[0];
                        material0.shader = Shader.Find("Transparent/Diffuse");
                        // The tween runs on the child, so oncompletetarget sends the callback back
                        // to this object; it is attached to the Box001 tween only.
                        iTween.FadeTo(transform.FindChild("Box001").gameObject, iTween.Hash("alpha", 1, "time", m_CuruntAnimation.m_Time, "includechildren", false, "oncompletetarget", gameObject, "oncomplete", "OnCompleteFade"));
                        iTween.FadeTo(transform.FindChild("Object001").gameObject, iTween.Hash("alpha", 1, "time", m_CuruntAnimation.m_Time, "includechildren", false));
                    }
                    else
                    {
                        renderer.materials[0].shader = Shader.Find("Transparent/Diffuse");
                        renderer.materials[1].shader = Shader.Find("Transparent/VertexLit");
                        iTween.FadeTo(gameObject, iTween.Hash("alpha", 1, "time", m_CuruntAnimation.m_Time, "includechildren", false, "oncomplete", "OnCompleteFade"));
                    }
                    break;
                case PieceAnimation.E_FADE_STATE.FADE_OUT:
                    if (m_bNewPieceType)
                    {
                        Material material0 = transform.FindChild("Box001").renderer.materials[0];
                        material0.shader = Shader.Find("Transparent/Diffuse");
                        iTween.FadeTo(transform.FindChild("Box001").gameObject, iTween.Hash("alpha", 0, "time", m_CuruntAnimation.m_Time, "includechildren", false));
                        iTween.FadeTo(transform.FindChild("Object001").gameObject, iTween.Hash("alpha", 0, "time", m_CuruntAnimation.m_Time, "includechildren", false));
                    }
                    else
                    {
                        renderer.materials[0].shader = Shader.Find("Transparent/Diffuse");
                        renderer.materials[1].shader = Shader.Find("Transparent/VertexLit");
                        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", m_CuruntAnimation.m_Time, "includechildren", false));
                    }
                    break;
                case PieceAnimation.E_FADE_STATE.NONE:
                    break;
            }


            // START sounds play as the step begins; END sounds play in OnCompleteAnimation.
            if(m_CuruntAnimation.m_eSoundType == PieceAnimation.E_SOUND_TYPE.START)
            {
                PlaySound(m_CuruntAnimation.m_eSound);
            }
        }

        if (m_CuruntAnimation == null)
            return;

        // Completion is checked before time is added, so a step with time 0 completes in the frame
        // it starts, and a 0.5 s step completes on the first frame after m_AniTime reaches 0.5. At
        // most one step completes per frame, because of the return.
        if (m_CuruntAnimation.m_Time > m_AniTime)
        {
        }
        else
        {
            OnCompleteAnimation();
            return;
        }
        m_AniTime += Time.deltaTime;
	}

    /// <summary>
    /// Ends the current step and clears it so the next Update can dequeue. Running tweens are not
    /// stopped, so each step's m_Time has to cover its tweens.
    /// </summary>
    public void OnCompleteAnimation()
    {
        if (m_CuruntAnimation.m_eSoundType == PieceAnimation.E_SOUND_TYPE.END)
        {
            PlaySound(m_CuruntAnimation.m_eSound);
        }

        if (m_CuruntAnimation.m_ePieceState != m_PieceState)
        {
            SetPieceState(m_CuruntAnimation.m_ePieceState);
        }

        // Camera shake is requested only for a positive strength.
        if (m_CuruntAnimation.m_VibStrong > 0)
        {
            CameraManager.instance.SetVib(m_CuruntAnimation.m_VibStrong, m_CuruntAnimation.m_VibTime);
        }

        // Spawns the suit effect at the tile's current position and plays its sound.
        if (m_CuruntAnimation.m_effectMuni != E_MUNI.NONE)
        {
            GameEffectManager.instance.ShowEffectTile(m_CuruntAnimation.m_effectMuni, transform.position);            
            GameSoundManager.instance.PlayEffect(audio,m_CuruntAnimation.m_effectMuni);
        }
        m_CuruntAnimation = null;
    }

    /// <summary>
    /// Restores opaque shaders after a fade in; in the child layout only Box001's material is
    /// switched back.
    /// </summary>
    public void OnCompleteFade()
    {
        if (m_bNewPieceType)
        {
            Material material0 = transform.FindChild("Box001").renderer.materials[0];
            material0.shader = Shader.Find("Diffuse");
        }
        else
        {
            renderer.materials[0].shader = Shader.Find("Diffuse");
            renderer.materials[1].shader = Shader.Find("VertexLit");
        }
    }

    void PlaySound(E_SOUND e_SOUND)
    {
        GameSoundManager.instance.PlayOneShot(audio, e_SOUND);
    }


    void OnMouseDown()
    {

        // Only tiles on the MyPai layer react to the mouse.
        if (gameObject.layer == LayerMask.NameToLayer("MyPai"))
        {
           
            m_bDrag = true;
            m_bDragChange = false;

            GameDealer.instance.PlayerUser.SetPaiPosition(true);
        }
    }

    public void OnMouseDrag()
    {
        if (gameObject.layer == LayerMask.NameToLayer("MyPai"))
        {

            if (m_bDrag)
            {
                // The horizontal mouse delta moves the tile along its local x axis; the result is
                // then clamped in world x.
                float moveX = Input.GetAxis ("Mouse X");
                float moveY = Input.GetAxis ("Mouse Y");

                transform.Translate(new Vector3(moveX,0, 0));

                GameDealer.instance.PlayerUser.UpdateMouseDrag(this);

                // Keeps the dragged tile between the x of hand slot 0 and hand slot 12.
                if (transform.position.x < GameDealer.instance.PlayerUser.GetHandPaiPosition(0, true).x)
                {
                    Vector3 position = transform.position;
                    position.x = GameDealer.instance.PlayerUser.GetHandPaiPosition(0, true).x;
                    transform.position = position;
                }

                if (transform.position.x > GameDealer.instance.PlayerUser.GetHandPaiPosition(12, true).x)
                {
                    Vector3 position = transform.position;
                    position.x = GameDealer.instance.PlayerUser.GetHandPaiPosition(12, true).x;
                    transform.position = position;
                }
            }
        }
    }

    public void OnMouseUp()
    {
        if (gameObject.layer == LayerMask.NameToLayer("MyPai"))
        {
            m_bDrag = false;

            // Treated as a click only when the drag did not count as a change.
            if (!m_bDragChange)
            {
                // In the tutorial, a click selects only a tile that TutorialManager allows, and
                // only when OnMessage returns false; the tile's highlight is then cleared and the
                // tutorial moves on.
                if (GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL)
                {
                    if (TutorialManager.instance.isSelectablePieece(pai))
                    {
                        if (TutorialManager.instance.OnMessage() == false)
                        {
                            SetSelect();

                            SetPieceState(PieceAnimation.E_PIECE_STATE.NORMAL);
                            TutorialManager.instance.CheckNext();
                        }
                    }
                }
                else
                {
                    SetSelect();
                }
            }
            GameDealer.instance.PlayerUser.SetPaiPosition(true);
        }
    }

    /// <summary>
    /// Toggles selection and reports it to the GamePlayer two levels up the hierarchy, which must
    /// exist there.
    /// </summary>
    void SetSelect()
    {
        m_bSelect = !m_bSelect;

        if (m_bSelect)
        {
            GamePlayer gamePlayer = transform.parent.parent.GetComponent<GamePlayer>();
            GameSoundManager.instance.PlayOneShot(E_SOUND.SND_TILE_SELECT);
            gamePlayer.SelectPai(pai);
        }
        else
        {
            GamePlayer gamePlayer = transform.parent.parent.GetComponent<GamePlayer>();
            GameSoundManager.instance.PlayOneShot(E_SOUND.SND_TILE_UNSELECT);
            gamePlayer.DeselectPai(pai);
        }
    }

    /// <summary>
    /// Queues a step to play after those already waiting.
    /// </summary>
    public void AddAmimation(PieceAnimation pa)
    {
        if (PieceAnimationQueue == null)
        {
            PieceAnimationQueue = new Queue<PieceAnimation>();
        }
        PieceAnimationQueue.Enqueue(pa);
    }

    /// <summary>
    /// Staggers the end-game fade by tile number: for m_nNumber 5, the piece waits 0.2 * 5 = 1.0 s
    /// and then fades out over 0.5 s.
    /// </summary>
    public void AddEndGameAnimation()
    {
        AddAmimation(new PieceAnimation(PieceAnimation.E_STATE.WAIT, 0.2f * pai.m_nNumber));
        // The NORMAL motion state falls into no case of Update's motion switch, so this step only
        // fades.
        PieceAnimation pieceAnimation = new PieceAnimation(PieceAnimation.E_STATE.NORMAL,0.5f);
        pieceAnimation.SetFade(PieceAnimation.E_FADE_STATE.FADE_OUT);
        AddAmimation(pieceAnimation);
    }

    /// <summary>
    /// Only NORMAL turns highlights off. CHUCHUN turns the gradation on only when TileGuide is
    /// enabled and otherwise leaves it as it was. LAST_DROP enables the gradation but leaves the
    /// finger untouched.
    /// </summary>
    public void SetPieceState(PieceAnimation.E_PIECE_STATE e_PIECE_STATE)
    {
        m_PieceState = e_PIECE_STATE;

        switch (m_PieceState)
        {
            case PieceAnimation.E_PIECE_STATE.NORMAL:
                gradation.SetEnable(false);
                if (finger != null)
                {
                    finger.SetEnable(false);
                }
                break;
            case PieceAnimation.E_PIECE_STATE.CHUCHUN:
                if (SettingData.TileGuide)
                {
                    gradation.SetEnable(true);
                }
                break;
            case PieceAnimation.E_PIECE_STATE.TUTORIAL_PAI:
                gradation.SetEnable(true);
                if (finger != null)
                {
                    finger.SetEnable(true);
                }
                break;
            case PieceAnimation.E_PIECE_STATE.LAST_DROP:
                gradation.SetEnable(true);
                break;
        }
    }

    /// <summary>
    /// Stops running tweens and resets rotation, then assigns the tile. It queues a 0.15 * n delay
    /// (n = 4 gives 0.6 s) and then a 1 s LASTPAI_ROTATE step of 360 degrees, run as two 0.5 s
    /// halves, that ends in state NORMAL.
    /// </summary>
    internal void SetLastPai(int number, E_MUNI e_MUNI, int n)
    {
        iTween.Stop(gameObject);
        transform.eulerAngles = new Vector3(0, 0, 0);

        pai.Set(number, e_MUNI );
        gameObject.transform.eulerAngles = new Vector3();

        PieceAnimation pieceAnimation = new PieceAnimation(PieceAnimation.E_STATE.WAIT, 0.15f * n);
        AddAmimation(pieceAnimation);

        pieceAnimation = new PieceAnimation(PieceAnimation.E_STATE.LASTPAI_ROTATE, 1);
        pieceAnimation.m_TargerRotaton = new Vector3(0, 360, 0);
        pieceAnimation.SetPiceState(PieceAnimation.E_PIECE_STATE.NORMAL);
        AddAmimation(pieceAnimation);
    }
    /// <summary>
    /// Replaces the tile data with a fresh Pai that points back to this object, and draws it fully
    /// transparent with alpha 0. The animation queue is not touched.
    /// </summary>
    internal void ResetLastPai()
    {
        pai = new Pai();
        pai.m_Piece = gameObject;
        pai.ReSet();

        SetTexture(0);
        gameObject.transform.eulerAngles = new Vector3();

    }

    /// <summary>
    /// Uses the same delay and flip as SetLastPai, but resets the tile data instead of assigning
    /// it; OnCompleteLastPai then picks the second half from the resulting pai.m_eMuni.
    /// </summary>
    internal void DeleteLastPai(int n)
    {
        iTween.Stop(gameObject);
        transform.eulerAngles = new Vector3(0, 0, 0);

        pai.ReSet();

        PieceAnimation pieceAnimation = new PieceAnimation(PieceAnimation.E_STATE.WAIT, 0.15f * n);
        AddAmimation(pieceAnimation);

        pieceAnimation = new PieceAnimation(PieceAnimation.E_STATE.LASTPAI_ROTATE, 1);
        pieceAnimation.m_TargerRotaton = new Vector3(0, 360, 0);
        pieceAnimation.SetPiceState(PieceAnimation.E_PIECE_STATE.NORMAL);
        AddAmimation(pieceAnimation);
    }

    /// <summary>
    /// Sets textures and colours with an explicit alpha. In the child layout the body texture is
    /// reloaded from Resources on each call, Wood for the WOOD theme and Stone for any other.
    /// </summary>
    internal void SetTexture(float a)
    {
        if (m_bNewPieceType)
        {

            Texture texture;
            if (GD.g_eTileThema == E_TILE_TYPE.WOOD)
            {
                texture = Resources.Load <Texture>("3DResource/Piece/Texture/NewPiece/Wood");
            }
            else
            {
                texture = Resources.Load <Texture>("3DResource/Piece/Texture/NewPiece/Stone");
            }
            // The face texture comes from GameDealer for the current pai, so pai must be set
            // first.
            Texture pieceTexture = GameDealer.instance.GetPieceTexture(pai);
            Material material0 = transform.FindChild("Box001").renderer.materials[0];
            Material material1 = transform.FindChild("Object001").renderer.materials[0];
            material0.SetTexture(0, texture);
            material1.SetTexture(0, pieceTexture);
            SetColor(material1, GD.g_eTileThema, a);

            // The body is tinted 0.7 grey for wood and 0.9 grey for stone; any other theme leaves
            // Box001's colour unchanged apart from what the texture does.
            if (GD.g_eTileThema == E_TILE_TYPE.WOOD)
            {
                material0.color = new Color(0.7f, 0.7f, 0.7f, a);
            }
            else if (GD.g_eTileThema == E_TILE_TYPE.STONE)
            {
                material0.color = new Color(0.9f, 0.9f, 0.9f, a);
            }
        }
        else
        {
            Texture pieceTexture = GameDealer.instance.GetPieceTexture(pai);
            // In the single-renderer layout, material 2 carries the face, material 1 is white for
            // the WHITE theme and black for every other theme, and material 0 keeps its RGB with
            // only its alpha replaced.
            Material material = transform.renderer.materials[2];
            material.SetTexture(0, pieceTexture);
            if (GD.g_eTileThema == E_TILE_TYPE.WHITE)
            {
                transform.renderer.materials[1].color = new Color(1,1,1, a);
            }
            else
            {
                transform.renderer.materials[1].color = new Color(0,0,0, a);
            }

            Color color = transform.renderer.materials[0].color;
            transform.renderer.materials[0].color = new Color(color.r, color.g, color.b, a);
            SetColor(material, GD.g_eTileThema, a);
        }
    }

    /// <summary>
    /// Same as SetTexture(float) but reads the alpha already in use, from Object001 or from
    /// material 0, so a fade in progress is kept. It does not reload the body texture.
    /// </summary>
    internal void SetTexture()
    {
        if (m_bNewPieceType)
        {
            Texture pieceTexture = GameDealer.instance.GetPieceTexture(pai);
            Material material0 = transform.FindChild("Box001").renderer.materials[0];
            Material material1 = transform.FindChild("Object001").renderer.materials[0];
            float a = material1.color.a;
            material1.SetTexture(0, pieceTexture);
            SetColor(material1, GD.g_eTileThema, a);

            if (GD.g_eTileThema == E_TILE_TYPE.WOOD)
            {
                material0.color = new Color(0.7f, 0.7f, 0.7f, a);
            }
            else if (GD.g_eTileThema == E_TILE_TYPE.STONE)
            {
                material0.color = new Color(0.9f, 0.9f, 0.9f, a);
            }
        }
        else
        {
            Texture pieceTexture = GameDealer.instance.GetPieceTexture(pai);
            Material material = transform.renderer.materials[2];
            float a = transform.renderer.materials[0].color.a;
            material.SetTexture(0, pieceTexture);
            SetColor(material, GD.g_eTileThema, a);
            if (GD.g_eTileThema == E_TILE_TYPE.WHITE)
            {
                transform.renderer.materials[1].color = new Color(1, 1, 1, a);
            }
            else
            {
                transform.renderer.materials[1].color = new Color(0, 0, 0, a);
            }

            Color color = transform.renderer.materials[0].color;
            transform.renderer.materials[0].color = new Color(color.r, color.g, color.b, a);
        }
    }

    /// <summary>
    /// Tints the face material by theme and suit, with components written as 0 to 255 values over
    /// 255 (for example 197f / 255f is about 0.77). A suit or theme with no case here leaves the
    /// material's colour unchanged, including its alpha.
    /// </summary>
    void SetColor(Material material, E_TILE_TYPE tileType, float a)
    {

        if (tileType == E_TILE_TYPE.WHITE)
        {
            switch (pai.m_eMuni)
            {
                case E_MUNI.SUN:
                    material.color = new Color(197f / 255f, 13f / 255f, 26f / 255f, a);
                    break;
                case E_MUNI.MOON:
                    material.color = new Color(18f / 255f, 119f / 255f, 20f / 255f, a);
                    break;
                case E_MUNI.STAR:
                    material.color = new Color(229f / 255f, 115f / 255f, 0, a);
                    break;
                case E_MUNI.CLOUD:
                    material.color = new Color(10f / 255f, 28f / 255f, 94f / 255f, a);
                    break;
            }
        }
        else if (tileType == E_TILE_TYPE.BLACK)
        {
            // The BLACK theme uses its own set of values, partly given directly as fractions such
            // as 0.53.
            switch (pai.m_eMuni)
            {
                case E_MUNI.SUN:
                    material.color = new Color(255f / 255f, 35f / 255f, 51f / 255f, a);
                    break;
                case E_MUNI.MOON:
                    material.color = new Color(35f / 255f, 217f / 255f, 20f / 255f, a);
                    break;
                case E_MUNI.STAR:
                    material.color = new Color(238f / 255f, 0.53f, 0, a);
                    break;
                case E_MUNI.CLOUD:
                    material.color = new Color(122f / 255f, 143f / 255f, 1, a);
                    break;
            }
        }
        else if (tileType == E_TILE_TYPE.WOOD)
        {
            switch (pai.m_eMuni)
            {
                case E_MUNI.SUN:
                    material.color = new Color(197f / 255f, 13f / 255f, 26f / 255f, a);
                    break;
                case E_MUNI.MOON:
                    material.color = new Color(18f / 255f, 119f / 255f, 20f / 255f, a);
                    break;
                case E_MUNI.STAR:
                    material.color = new Color(255f / 255f, 0.9f, 0, a);
                    break;
                case E_MUNI.CLOUD:
                    material.color = new Color(10f / 255f, 28f / 255f, 94f / 255f, a);
                    break;

            }
        }
        else if (tileType == E_TILE_TYPE.STONE)
        {
            switch (pai.m_eMuni)
            {
                case E_MUNI.SUN:
                    material.color = new Color(197f / 255f, 13f / 255f, 26f / 255f, a);
                    break;
                case E_MUNI.MOON:
                    material.color = new Color(18f / 255f, 119f / 255f, 20f / 255f, a);
                    break;
                case E_MUNI.STAR:
                    material.color = new Color(255f / 255f, 128f / 255f, 0, a);
                    break;
                case E_MUNI.CLOUD:
                    material.color = new Color(10f / 255f, 28f / 255f, 94f / 255f, a);
                    break;
            }
        }

    }
}
