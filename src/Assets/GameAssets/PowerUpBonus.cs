/*
 * PowerUpBonus is a bonus whose pickup calls GotBonus with its BonusType as an int, rather than
 * giving a weapon by frame. Its own Start and Update replace the base ones, so each frame it only
 * moves left. It reacts on trigger entry with the same tag checks as BonusObject.
 */
using UnityEngine;

public class PowerUpBonus : BonusObject {

    void Start() {

    }

    void Update() {
        MoveBonus();
    }

    protected virtual void MoveBonus() {
        base.MoveBonus();
    }

    protected virtual void DestroyBonus() {
        base.DestroyBonus();
    }

    void OnTriggerEnter2D(Collider2D coll2D) {
        if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG || 
            coll2D.gameObject.tag == Constants.ObjectTags.LASER_TAG ||
            coll2D.gameObject.tag == Constants.ObjectTags.FLAME_TAG ||
            coll2D.gameObject.tag == Constants.ObjectTags.CHAINSAW_TAG ||
            coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_TAG) {

                Bullet bullet = coll2D.gameObject.GetComponent<Bullet>();
                bullet.ShooterWeapon.characterObject.GetComponent<MainCharacter>().GotBonus((int)currentBonusType);
                DestroyBonus();
        }

        if (coll2D.tag == Constants.ObjectTags.CHARACTER_TAG) {
            coll2D.GetComponent<MainCharacter>().GotBonus((int)currentBonusType);
            DestroyBonus();
        }
    }
}
