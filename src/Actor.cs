/*
 * Tracks an actor's team and hit points, turning damage into hurt and death callbacks. Physical
 * hits and death are passed on to an optional RigidbodyActor, and the actor schedules its own
 * removal.
 */
using System;
using UnityEngine;

public class Actor : MonoBehaviour {
    public int teamId;
    public RigidbodyActor rbActor;
    public int hp = 100;
    public static float destroyTime = 10;


    /// <summary>
    /// Damage is truncated to int, so 0.9 deals nothing. Once hp reaches zero, later calls return
    /// early, so onDead fires once from here.
    /// </summary>
    public void hurt(float v) {
        if (hp <= 0) return;

        int damage = (int)v;
        hp -= damage;
        onHurt(damage);
        if (hp <= 0) {
            onDead();
        }
    }
    /// <summary>
    /// Throws if already dead; otherwise reports the remaining hp as damage before zeroing it.
    /// </summary>
    public void dead() {
        if (hp > 0) {
            onHurt(hp);
            hp = 0;
            onDead();
        }
        else {
            throw new Exception();
        }
    }
    public virtual bool hit(Vector3 force, Vector3 hitPoint, Rigidbody rb) {
        if (rbActor != null) {
            return rbActor.onHit(force, hitPoint, rb);
        }
        else {
            return true;
        }
    }
    protected virtual void onHurt(int v) {

    }

    protected virtual void onDead() {
        if (rbActor != null) {
            rbActor.onDead();
        }

        // A negative destroyTime skips the delayed destroy entirely.
        if (destroyTime >= 0) {
            Invoke("destroy", destroyTime);
        }
    }

    public virtual void destroy() {
        if (rbActor != null) {
            rbActor.destroy();
        }
        GOUtil.destroyGO(this.gameObject);
    }
}
