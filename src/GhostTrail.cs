using UnityEngine;

/// <summary>
/// While on, leaves a fading copy of the player's sprite behind every spawnInterval seconds. The
/// copies come from a pool kept by ResourceManager, and this trail fades them back into it.
/// </summary>
public class GhostTrail : MonoBehaviour, IPoolCountStorage
{
    public PooledItem ghostPrefab;
    public float spawnInterval = 0.05f;
    public float fadeDur = 0.3f;

    private SpriteRenderer sr;
    private bool _trailing;
    private float _spawnTimer;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        ResourceManager.CreatePool(ghostPrefab, GetPoolAmount());
    }

    private void Update()
    {
        var pool = ResourceManager.GetPool<PooledItem>();
        // Alpha drops by 1 per fadeDur, so a full-alpha copy is clear after fadeDur seconds.
        foreach (var ghost in pool.Holder.GetComponentsInChildren<SpriteRenderer>())
        {
            var color = ghost.color;
            color.a = Mathf.MoveTowards(color.a, 0f, Time.deltaTime / fadeDur);
            ghost.color = color;
            if (color.a <= 0f)
            {
                ghost.GetComponent<PooledItem>().ReturnToPool();
            }
        }

        if (!_trailing) return;

        _spawnTimer -= Time.deltaTime;
        if (_spawnTimer > 0f) return;

        _spawnTimer += spawnInterval;
        var copy = pool.Get().GetComponent<SpriteRenderer>();
        copy.sprite = sr.sprite;
        copy.flipX = sr.flipX;
        copy.color = sr.color;
        copy.transform.position = transform.position;
    }

    /// <summary>
    /// The first copy appears on the next Update.
    /// </summary>
    public void StartTrail()
    {
        _trailing = true;
        _spawnTimer = 0f;
    }

    /// <summary>
    /// Copies already left keep fading.
    /// </summary>
    public void StopTrail()
    {
        _trailing = false;
    }

    /// <summary>
    /// Enough copies for one fade's worth of spawns, plus one. For example, a 0.25 s fade at one
    /// copy per 0.1 s gives 4.
    /// </summary>
    public int GetPoolAmount()
    {
        return Mathf.CeilToInt(fadeDur / spawnInterval) + 1;
    }
}
