using UnityEngine;

/// <summary>
/// All behaviour comes from BaseEnemy; both overrides only forward to it.
/// </summary>
public class TreantGuard : BaseEnemy
{    
    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }
}
