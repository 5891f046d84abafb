/*
 * Sprays damaging particles from a ParticleEmitter and sample-tests them for hits each frame. fire
 * sets direction, speed, emission rate and base damage, begin starts emission, and clear stops it
 * and wipes live particles. Update passes every hitEnable-th particle to hitTest, which bounces it
 * off enemy or drink colliders, damages any Z3Actor and pushes rigidbodies.
 */
using UnityEngine;
using System;

public class Bullet1 : MonoBehaviour {
	public AudioSource sound;
	public float minEmission = 0.75f;
	private void Awake() {
		if(sound == null)
			throw new Exception("Bullet.sound == null");
		if(sound.clip == null)
			throw new Exception("Bullet.sound.clip == null");
	}
	
	public int hitEnable = 4;
	private int hurt;
	public int extraHurt{
		get;
		set;
	}
	
	public void fire(Vector3 dir, float v, float interval, int h) {
		transform.forward = dir;
		GetComponent<ParticleEmitter>().localVelocity = Vector3.forward * v;
		GetComponent<ParticleEmitter>().maxEmission = 1f/ interval;
		// Interval 0.1 gives maxEmission 10 per second, and with minEmission 0.75 the minimum
		// becomes 7.5.
		GetComponent<ParticleEmitter>().minEmission = minEmission * GetComponent<ParticleEmitter>().maxEmission;
		hurt = h;
	}
	
	private void Update() {
					if(!App.singleton.isPlaying)
						return;
					
					Particle[] ps = GetComponent<ParticleEmitter>().particles;
					// Counting down from hitEnable tests indices 3, 7, 11 and so on when it is 4;
					// zero or less tests none.
					int count = hitEnable;
					for(int i=0; i<ps.Length; i++) {
						count--;
						if(count == 0) {
							count = hitEnable;
							hitTest(ref ps[i]);
						}
					}
					
					// Writes the array back so the velocities changed by hitTest reach the
					// emitter.
					GetComponent<ParticleEmitter>().particles = ps;
	}
	
	private void hitTest(ref Particle p) {
		if(!App.singleton.isPlaying)
			return;
		
		if(Zoo3.singleton.isGameOver)
			return;
		
		if(Time.deltaTime == 0)
			return;
		
		Zoo3 zoo = Zoo3.singleton;
		Ray r = new Ray(p.position, p.velocity);
		RaycastHit hit;
		float speed = p.velocity.magnitude;
		// The ray reaches only as far as the particle travels this frame, which is why a zero
		// deltaTime is skipped above.
		if(Physics.Raycast (r, out hit, 
		            speed * Time.deltaTime,
					(int)zoo.enemyLayer|(int)zoo.drinksLayer)) {
			Vector3 incomingVelocity = p.velocity;
			p.velocity = Vector3.Reflect(p.velocity, hit.normal); 
			// Keeps 50 to 75 percent of the bounced velocity plus a random spread of up to a
			// quarter of the speed.
			p.velocity = UnityEngine.Random.insideUnitSphere * speed*0.25f + p.velocity * UnityEngine.Random.Range(0.5f, 0.75f);
			
			Z3Actor actor = GOUtil.getComponentFromParents<Z3Actor>(hit.transform);
			if(actor != null) {
				if(actor.hitTime > 0)
					return;
				if(actor.hp > 0) {
					sound.transform.position = p.position;
					sound.Play();
				}
				
				// Damage is uniform between half and one and a half times hurt plus extraHurt, so
				// 10 and 2 give 6 to 18.
				actor.hurt(UnityEngine.Random.Range((hurt+extraHurt)*.5f, (hurt+extraHurt)*1.5f));
				
				bool partHit = actor.hit(incomingVelocity, hit.point, hit.rigidbody);
				if(partHit 
				   && actor.hp < Zoo3.singleton.fenShi_hp)
				{
					hit.transform.parent = App.singleton.temp;
					hit.rigidbody.isKinematic = false;
					hit.rigidbody.AddForce(incomingVelocity * zoo.forceScale);
				}
				else if(actor.hp <= 0) {
					hit.rigidbody.AddForce(incomingVelocity * zoo.forceScale);
				}
			}
			else {
				if(hit.rigidbody != null) {
					if(!hit.rigidbody.isKinematic) {
						hit.rigidbody.AddForce(incomingVelocity * zoo.forceScale);
					}
				}
			}
		}
	}
	
	public void begin() {
		GetComponent<ParticleEmitter>().emit = true;
	}
	public void clear() {
		GetComponent<ParticleEmitter>().emit = false;
		GetComponent<ParticleEmitter>().ClearParticles();
	}
}
