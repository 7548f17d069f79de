/*
 * A Bullet subclass that defines empty Start and Update methods of its own.
 */
using UnityEngine;

public class RocketBlast : Bullet
{
    void Start()
    {
    }

    void Update()
    {
    }
}
