/*
 * Runs the base bullet update, then snaps the bullet to its owner's position plus a fixed offset.
 */
using UnityEngine;

public class MeleeBullet : BaseBullet
{
    protected override void Update()
    {
        base.Update();

        if (Owner)
        {
            // follow owner
            transform.position = Owner.transform.position + m_ownerOffset;
        }
    }

    public Vector3 m_ownerOffset;
}
