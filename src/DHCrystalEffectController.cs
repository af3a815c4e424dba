/*
 * Creates a crystal, a ready effect and a start effect once, hidden, and moves them among the
 * spawn points in contSpawnMasterSoulPosition. changeGenPlace chooses the point by genType and
 * also moves the CrystalAppearEffect object. SpawnCrystal shows the crystal and ready effect.
 * OnCrystalDeath plays the start effect, hides all three and relocates them.
 */
using UnityEngine;
using System.Collections;

public class DHCrystalEffectController : MonoBehaviour
{
    private GameObject instantiatedCrystal;
    private GameObject instantiatedReadyEffect;
    private GameObject instantiatedStartEffect;
    private Transform crystalAppearEffect;

    private Transform spawnMasterSoulPosition;
    /// <summary>
    /// Index into contSpawnMasterSoulPosition; it starts at 0 and is kept between calls so OrderGen
    /// can step on from it.
    /// </summary>
    private int positionNum;

    public GameObject crystalPrefab;
    public GameObject readyEffectPrefab;
    public GameObject startEffectPrefab;
    public Transform[] contSpawnMasterSoulPosition;

    public enum MasterSoulType {Invalid = -1, FixGen = 0, OrderGen, RandomGen};
    public MasterSoulType genType = MasterSoulType.Invalid;

    /// <summary>
    /// RandomGen and OrderGen read indexes 0 to 2, so the array needs three entries; FixGen and
    /// Invalid read only index 0. Awake must have run first, since this moves its instances.
    /// </summary>
    public void changeGenPlace()
    {
        switch (genType)
        {
            case MasterSoulType.RandomGen:
                // The integer Range excludes its upper bound, so this yields 0, 1 or 2.
                positionNum = UnityEngine.Random.Range(0,3);
                spawnMasterSoulPosition = contSpawnMasterSoulPosition[positionNum];
                crystalAppearEffect.position = spawnMasterSoulPosition.position;
                break;
            case MasterSoulType.OrderGen:
                // Cycles 0, 1, 2, 0; the first call from Start moves from 0 to 1.
                if (positionNum == 2)
                {
                    positionNum = 0;
                }
                else
                {
                    positionNum++;
                }
                spawnMasterSoulPosition = contSpawnMasterSoulPosition[positionNum];
                crystalAppearEffect.position = spawnMasterSoulPosition.position;
                break;
            case MasterSoulType.Invalid:
            case MasterSoulType.FixGen:
                spawnMasterSoulPosition = contSpawnMasterSoulPosition[0];
                crystalAppearEffect.position = spawnMasterSoulPosition.position;
                break;
        }

        // Only x and z come from the spawn point; the heights 1.3 and 0.7 are fixed.
        instantiatedCrystal.transform.position = new Vector3(spawnMasterSoulPosition.position.x, 1.3f, spawnMasterSoulPosition.position.z);
        instantiatedReadyEffect.transform.position = new Vector3(spawnMasterSoulPosition.position.x, 0.7f, spawnMasterSoulPosition.position.z);
        instantiatedStartEffect.transform.position = spawnMasterSoulPosition.position;
    }

	public void Awake()
	{
        // Without all three prefabs, the component disables itself and creates nothing, so the
        // coroutines' enabled checks skip their work.
        if (startEffectPrefab == null || readyEffectPrefab == null || crystalPrefab == null)
        {
            Debug.Log("크리스탈 리소스가 없습니다!!");
            enabled = false;
            return;
        }

        instantiatedCrystal = Instantiate(crystalPrefab) as GameObject;
        instantiatedReadyEffect = Instantiate(readyEffectPrefab) as GameObject;
        instantiatedStartEffect = Instantiate(startEffectPrefab) as GameObject;

        instantiatedCrystal.transform.position = new Vector3(0, 1.3f, 0);
        instantiatedReadyEffect.transform.position = new Vector3(0, 0.7f, 0);
        instantiatedStartEffect.transform.position = Vector3.zero;

        instantiatedCrystal.SetActive(false);
        instantiatedReadyEffect.SetActive(false);
        instantiatedStartEffect.SetActive(false);

        // Looked up by name once, so that object must exist and be active when Awake runs.
        crystalAppearEffect = GameObject.Find("CrystalAppearEffect").transform;
	}

	public void Start()
	{
        // FixGen keeps the Awake placement at the origin until the first death moves it to index
        // 0.
        if ((genType == MasterSoulType.RandomGen) || (genType == MasterSoulType.OrderGen))
        {
            changeGenPlace();   
        }
	}

    public void Update()
	{
	}

    IEnumerator SpawnCrystal()
    {
        if (enabled)
        {
            instantiatedCrystal.SetActive(true);
            instantiatedReadyEffect.SetActive(true);
        }

        yield return null;
    }
    
    IEnumerator OnCrystalHit()
    {
        yield return null;
    }
    
    /// <summary>
    /// Hides the crystal 0.2 seconds after the start effect appears, then waits 3 more seconds
    /// before clearing everything, so the next spot is chosen about 3.2 seconds after death.
    /// </summary>
    IEnumerator OnCrystalDeath()
    {
        if (enabled)
        {
            instantiatedReadyEffect.SetActive(false);
            instantiatedStartEffect.SetActive(true);
            yield return new WaitForSeconds(0.2f);

            instantiatedCrystal.SetActive(false);

            yield return new WaitForSeconds(3f);

            instantiatedCrystal.SetActive(false);
            instantiatedReadyEffect.SetActive(false);
            instantiatedStartEffect.SetActive(false);

            changeGenPlace();
        }

        yield return null;
    }
}
