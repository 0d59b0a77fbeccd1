/*
 * Plays the character intensify and promotion animations as coroutines. Entry t[0] is the
 * destination, and the other entries are the sources being absorbed. Each entry coroutine stores
 * the array in m_t and then starts child coroutines that read it later. These spawn balls that fly
 * to the destination, plus burst effects scaled to the screen shape. Every spawned object is
 * destroyed after a fixed delay. Sounds and the manager's item removal are fired at set points
 * along the timeline.
 */
using System.Collections;
using UnityEngine;

public class ParticleUIManager : MonoBehaviour {
    private static ParticleUIManager m_instance;
    public GameObject IntensifyMainEffect1;
    public GameObject IntensifyMainEffect2;
    public GameObject IntensifyBallEffect;
    /// <summary>
    /// Read by the child coroutines after their delays, so it must stay set until they finish.
    /// </summary>
    private Transform[] m_t;

    public static ParticleUIManager instance {
        get {
            if (!m_instance) {
                m_instance = FindObjectOfType<ParticleUIManager>();
            }
            return m_instance;
        }
    }

    internal IEnumerator ShowEffectIntensify(Transform[] t) {
        m_t = t;
        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_CHARACTER_INTENSIFY_DO);
        // Starts at 1 because t[0] is the destination. Null slots are skipped with no sound and no
        // delay.
        for (int i = 1; i < t.Length; i++) {
            if (m_t[i] != null) {
                GameSoundManager.instance.PlayOneShot(E_SOUND.SND_CHARACTER_ABSORB);
                for (int j = 0; j < 4; j++) {
                    StartCoroutine(ShowSubBallEffect(i, j, 1f));
                    StartCoroutine(ShowSubBoxEffect(i, j, 1f));
                }
                // Staggers the sources by 0.1 s each. Each source's destination burst then appears
                // 1.2 s after this point.
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(ShowMainEffect(t[0].position, IntensifyMainEffect2, 1.2f));
                CharacterIntensifyManager.instance.RemoveItem(i);
            }
        }
        // The final burst appears 1.7 s after the loop ends. The 2 s wait below plays the
        // completion sound about 0.3 s after that burst.
        StartCoroutine(ShowMainEffect(t[0].position, IntensifyMainEffect1, 1.7f));
        yield return new WaitForSeconds(2f);
        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_CHARACTER_INTENSIFY_COMPLETE);
    }

    private IEnumerator ShowSubBoxEffect(int i, int j, float time) {
        yield return null;
        GameObject obj = Instantiate(IntensifyMainEffect2, m_t[i].position, m_t[i].rotation) as GameObject;
        obj.transform.parent = transform;
        ParticleSystem ps = obj.transform.GetChild(0).GetComponent<ParticleSystem>();
        // Box effects use 0.45 of the screen scale. At a ratio of 0.5625 the scale is 1, so their
        // particles are 45% of the prefab size.
        float size = GetResolutionSize() * 0.45f;
        ps.startSize = ps.startSize * size;
        for (int k = 0; k < ps.transform.childCount; k++) {
            // Child systems get the same factor, so the whole effect keeps its proportions.
            ps.transform.GetChild(k).GetComponent<ParticleSystem>().startSize *= size;
        }
        ps.Play();
        StartCoroutine(DestroyObj(obj, 2f));
    }

    private IEnumerator ShowSubBallEffect(int i, int j, float time) {
        GameObject obj = Instantiate(IntensifyBallEffect, m_t[i].position, m_t[i].rotation) as GameObject;
        obj.transform.parent = transform;
        Vector3[] path = new Vector3[2];
        // The first stop is a random point on a unit circle around the source. For example, r = 0
        // places it one unit to the right.
        float r = Random.Range(0f, 2f * Mathf.PI);
        float x = Mathf.Cos(r);
        float y = Mathf.Sin(r);
        path[0] = new Vector3(m_t[i].position.x + x, m_t[i].position.y + y, m_t[i].position.z);
        path[1] = m_t[0].position;
        Hashtable hash = new Hashtable();
        hash.Add("path", path);
        hash.Add("oncomplete", "ShowMainEffect2");
        hash.Add("time", 1f);
        iTween.MoveTo(obj, path[0], 0.5f);
        // Ball j of source i leaves after 0.5 + 0.1i + 0.05j s. For example, source 2, ball 3
        // waits 0.85 s. It is destroyed when its 1 s flight ends.
        yield return new WaitForSeconds(0.5f + 0.1f * i + 0.05f * j);
        iTween.MoveTo(obj, path[1], 1f);
        StartCoroutine(DestroyObj(obj, 1f));
    }

    private IEnumerator ShowMainEffect(Vector3 pos, GameObject effect, float time) {
        yield return new WaitForSeconds(time);
        GameObject obj = Instantiate(effect, pos, m_t[0].rotation) as GameObject;
        obj.transform.parent = transform;
        ParticleSystem ps = obj.transform.GetChild(0).GetComponent<ParticleSystem>();
        float size = GetResolutionSize();
        ps.startSize = ps.startSize * size;
        for (int i = 0; i < ps.transform.childCount; i++) {
            ps.transform.GetChild(i).GetComponent<ParticleSystem>().startSize *= size;
        }
        ps.Play();
        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_CHARACTER_SHINY);
        StartCoroutine(DestroyObj(obj, 2f));
    }

    private IEnumerator DestroyObj(GameObject obj, float time) {
        yield return new WaitForSeconds(time);
        Destroy(obj);
    }

    private float GetResolutionSize() {
        float ratio = Screen.height / (float)Screen.width;
        float baseRatio = 0.5625f;
        // Equals 0.5625 times width divided by height, so it is 1 at that ratio. For example, a
        // 1080x1920 screen gives about 0.32.
        return baseRatio / ratio;
    }

    internal IEnumerator ShowEffectPromotion(Transform[] t) {
        m_t = t;
        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_CHARACTER_ABSORB);
        // Ten balls start from t[1] and leave 0.1 s apart, so the last one departs at 1.4 s.
        for (int j = 0; j < 10; j++) {
            StartCoroutine(ShowPromotionSubBallEffect(j, 1f));
        }
        // Timeline: the source burst at 0.1 s, item removal at 0.1 s, destination bursts at 1.3 s
        // and 1.8 s, and the completion sound at 2.1 s.
        StartCoroutine(ShowMainEffect(t[1].position, IntensifyMainEffect2, 0.1f));
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(ShowMainEffect(t[0].position, IntensifyMainEffect2, 1.2f));
        CharacterPromotionManager.instance.RemoveSubItem();
        StartCoroutine(ShowMainEffect(t[0].position, IntensifyMainEffect1, 1.7f));
        yield return new WaitForSeconds(2f);
        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_CHARACTER_PROMOTION_COMPLETE);
    }

    private IEnumerator ShowPromotionSubBallEffect(int j, float time) {
        GameObject obj = Instantiate(IntensifyBallEffect, m_t[1].position, m_t[1].rotation) as GameObject;
        obj.transform.parent = transform;
        Vector3[] path = new Vector3[2];
        float r = Random.Range(0f, 2f * Mathf.PI);
        // Radius 2, twice the spread used for intensify balls.
        float x = Mathf.Cos(r) * 2f;
        float y = Mathf.Sin(r) * 2f;
        path[0] = new Vector3(m_t[1].position.x + x, m_t[1].position.y + y, m_t[1].position.z);
        path[1] = m_t[0].position;
        Hashtable hash = new Hashtable();
        hash.Add("path", path);
        hash.Add("oncomplete", "ShowMainEffect2");
        hash.Add("time", 1f);
        iTween.MoveTo(obj, path[0], 0.5f);
        yield return new WaitForSeconds(0.5f + 0.1f * j);
        iTween.MoveTo(obj, path[1], 1f);
        StartCoroutine(DestroyObj(obj, 1f));
    }
}
