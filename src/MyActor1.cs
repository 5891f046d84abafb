/*
 * Drives one child Bullet1. init finds the bullet in the children when none is assigned and throws
 * if there is still none. begin and clear are passed on to it, and fire forwards shots with an
 * optional random start offset.
 */
using UnityEngine;
using System;

public class MyActor1 : MyActor
{
	public Bullet1 bullet;
	private Vector3 originalPos;

	protected override void init()
	{
		base.init();

		if(bullet == null)
		{
			bullet = this.GetComponentInChildren<Bullet1>();
		}

		if(bullet == null)
		{
			throw new Exception();
		}

		bullet.GetComponent<ParticleEmitter>().emit = false;
		originalPos = bullet.transform.localPosition;
	}

	public override void begin()
	{
		base.begin();
		bullet.begin();
	}

	public override void clear()
	{
		base.clear();
		bullet.clear();
	}

	public override void fire(Vector3 dir, float v, float interval, int h)
	{
		if(this.attribute.randomStartRange != 0)
		{
			// The offset is taken from the position stored in init, not the current one, so the
			// jitter never builds up across shots.
			bullet.transform.localPosition = originalPos + UnityEngine.Random.insideUnitSphere * this.attribute.randomStartRange;
		}
		bullet.fire(dir, v, interval, h);
	}
}
