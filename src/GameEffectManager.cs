/*
 * Plays particle effects for the four E_MUNI kinds. Each kind has a background effect found among
 * this object's children and a tile effect instantiated from a prefab. ShowEffectBG and
 * ShowEffectTile dispatch on the kind; any value outside the four cases does nothing. Every
 * spawned copy is handed to the DestroyObj coroutine, which removes it after a delay. The star
 * variants also move their spawned object with iTween.
 */
using System.Collections;
using UnityEngine;


public class GameEffectManager : MonoBehaviour {

    const string TAG = "GameEffectManager";

#region singleton
    /// <summary>
    /// Singleton found lazily with FindObjectOfType on first access, or again after the cached
    /// object is destroyed.
    /// </summary>
    static GameEffectManager m_instance;
    public static GameEffectManager instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(GameEffectManager)) as GameEffectManager;
            }
            return m_instance;
        }
    }
    #endregion
    /// <summary>
    /// Looked up by child name in Awake. A renamed child makes FindChild return null, and
    /// GetComponent then fails during Awake.
    /// </summary>
    ParticleSystem psBGSun;
    ParticleSystem psBGMoon;
    ParticleSystem psBGStar;
    ParticleSystem psBGCloud;

    public GameObject psTileSun;
    public GameObject psTileMoon;
    public GameObject psTileStar;
    public GameObject psTileCloud;

    /// <summary>
    /// Meteor prefab plus two scene markers whose positions give the flight's start and end points.
    /// </summary>
    public GameObject psBGMeteo;
    public GameObject psBGMeteoS;
    public GameObject psBGMeteoE;
    void Awake()
    {
        psBGSun = transform.FindChild("FireBackgroundEffect").GetComponent<ParticleSystem>();
        psBGMoon = transform.FindChild("SnowBackgroundEffect").GetComponent<ParticleSystem>();
        psBGStar = transform.FindChild("Meteor_Background_Effect").GetComponent<ParticleSystem>();
        psBGCloud = transform.FindChild("Lightning_Background_Effect").GetComponent<ParticleSystem>();
    }


    internal void ShowEffectBGSun()
    {
        psBGSun.Play();
    }

    internal void ShowEffectBGMoon()
    {
        psBGMoon.Play();
    }

    internal void ShowEffectBGStar()
    {
        psBGStar.Play();
        // The meteor spawns at the start marker, flies to the end marker over 2 s, and is
        // destroyed at 3 s, after the flight has finished.
        GameObject go = Instantiate(psBGMeteo, psBGMeteoS.transform.position, psBGMeteo.transform.rotation) as GameObject;
        go.GetComponent<ParticleSystem>().Play();
        iTween.MoveTo(go,psBGMeteoE.transform.position,2.0f);
        StartCoroutine(DestroyObj(go, 3.0f));
    }

    internal void ShowEffectBGCloud()
    {
        psBGCloud.Play();
    }

    internal void ShowEffectBG(E_MUNI muni)
    {
        switch (muni)
        {
            case E_MUNI.SUN:
                ShowEffectBGSun();
                break;
            case E_MUNI.MOON:
                ShowEffectBGMoon();
                break;
            case E_MUNI.STAR:
                ShowEffectBGStar();
                break;
            case E_MUNI.CLOUD:
                ShowEffectBGCloud();
                break;
        }
    }

    internal void ShowEffectTileSun(Vector3 position)
    {
        // The prefab's own position acts as an offset. With a position of (1,2,0) and the prefab
        // at (0,0.5,0), the copy spawns at (1,2.5,0).
        GameObject go = Instantiate(psTileSun, position + psTileSun.transform.position, psTileSun.transform.rotation) as GameObject;
        go.GetComponent<ParticleSystem>().Play();
        StartCoroutine(DestroyObj(go , 3f));
    }

    internal void ShowEffectTileMoon(Vector3 position)
    {
        GameObject go = Instantiate(psTileMoon, position + psTileMoon.transform.position, psTileMoon.transform.rotation) as GameObject;
        go.GetComponent<ParticleSystem>().Play();
        StartCoroutine(DestroyObj(go, 3f));
    }

    internal void ShowEffectTileStar(Vector3 position)
    {
        GameObject go = Instantiate(psTileStar, position+psTileStar.transform.position, psTileStar.transform.rotation) as GameObject;
        go.GetComponent<ParticleSystem>().Play();
        // The star spawns at the offset point and slides back to the bare tile position over 1 s.
        iTween.MoveTo(go, position, 1.0f);
        StartCoroutine(DestroyObj(go, 3f));
    }

    internal void ShowEffectTileCloud(Vector3 position)
    {
        GameObject go = Instantiate(psTileCloud, position + psTileCloud.transform.position, psTileCloud.transform.rotation) as GameObject;
        go.GetComponent<ParticleSystem>().Play();
        
        StartCoroutine(DestroyObj(go, 3f));
    }

    /// <summary>
    /// Runs as a coroutine of this manager, so the timed destruction depends on the manager staying
    /// active.
    /// </summary>
    IEnumerator DestroyObj(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(obj);
    }

    internal void ShowEffectTile(E_MUNI muni, Vector3 vector3)
    {
        switch (muni)
        {
            case E_MUNI.SUN:
                ShowEffectTileSun(vector3);
                break;
            case E_MUNI.MOON:
                ShowEffectTileMoon(vector3);
                break;
            case E_MUNI.STAR:
                ShowEffectTileStar(vector3);
                break;
            case E_MUNI.CLOUD:
                ShowEffectTileCloud(vector3);
                break;
        }
    }
}
