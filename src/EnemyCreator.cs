/*
 * Spawns enemies from a single scene-wide instance. init resolves the enemy root, the start ring
 * and the end points, and begin arms a countdown that Update runs only while the app plays and the
 * game isn't over. Each expiry may spawn a batch of random prefabs, their stats blended from
 * enemyAttributes by the player's timer.
 */
using UnityEngine;
using System;

public class EnemyCreator : MonoBehaviour {
	public Transform enemyRoot;
	
	[Serializable]
	public class Attribute
	{
		public int maxNum = 10;
		public int addNum = 2;
	}
	
	[Serializable]
	public class EnemyAttribute
	{
		public float timeLevel = 30;
		
		public int HP = 50;
		public float vel = 5;
		
		public float fly2CommodeTime = 10;
	}
	
	public Attribute attribute;
	private static Attribute originalAttribute;
	
	protected bool _spawning;
	protected float _spawnTime;
	public float spawnTime = 5;
    public GameObject sankai;
	
	public Z3Actor[] enemyPrefab;
	private int _index;
	
	public EnemyAttribute[] enemyAttributes;
	
	public Transform startPosRoot;
	
	public Vector3 endPos0;
	public Vector3 endPos1;
	
	protected static EnemyCreator _singleton = null;
	public static EnemyCreator singleton
	{
		get{
			return _singleton;
		}
	}
	
	void Awake()
	{
		// A second creator throws in Awake instead of replacing the first.
		if(_singleton != null)
			throw new System.Exception();
		
		_singleton = this;
		init();	
	}
	
	protected void init()
	{
		if( originalAttribute == null )
		{
			originalAttribute = ObjectCopier.cloneField(attribute);
		}
		
		if( enemyRoot == null )
		{
			// Resolution order is the serialized field, then a child named enemyRoot, then a new
			// empty child.
			enemyRoot = this.transform.Find("enemyRoot");
		}
		if( enemyRoot == null )
		{
			enemyRoot = new GameObject().transform;
			enemyRoot.parent = this.transform;
			enemyRoot.name = "enemyRoot";
		}
		if( startPosRoot == null )
		{
			startPosRoot = this.transform.Find("startPosRoot");
		}
		if( startPosRoot == null )
			throw new System.Exception();
		
		// Vector3.zero counts as unset, so an end point at the origin is replaced by the matching
		// child's position; that child must exist.
		if( endPos0 == Vector3.zero )
		{
			endPos0 = this.transform.Find("endPos0").position;
		}
		if( endPos1 == Vector3.zero )
		{
			endPos1 = this.transform.Find("endPos1").position;
		}
	}
	
	public void revert()
	{
	}
	
	public virtual void begin()
	{
		_spawning = true;
		_spawnTime = 1;
	}
	
	public void clear()
	{
		Actor[] actors = this.enemyRoot.GetComponentsInChildren<Actor>();
		foreach(Actor a in actors)
		{
			a.destroy();	
		}
		
		_spawning = false;
	}
	
	void Update()
	{
		if(!App.singleton.isPlaying)
			return;
		
		if(Zoo3.singleton.isGameOver)
			return;
		
		if(this._spawning)
		{
			_spawnTime -= App.deltaTime;
			
			if(_spawnTime < 0)
			{
				spawnAnimal();
				// Adding instead of resetting keeps the overshoot: with spawnTime 5 and a timer at
				// -0.02, the next check is 4.98 seconds away.
				_spawnTime += this.spawnTime;
			}
		}
	}
	
	protected void spawnAnimal()
	{
		Actor[] actors = this.enemyRoot.GetComponentsInChildren<Actor>();
		if(actors.Length >= attribute.maxNum)
			return;
		
		// Random.Range with ints excludes the upper bound, so a batch spawns with chance 1 in
		// actors.Length: always with 0 or 1 enemy alive, 1 in 4 with four.
		int rand = UnityEngine.Random.Range(0, actors.Length);
		if(rand == 0)
		{
			// Batch size runs from 1 to addNum inclusive; the maxNum check above runs once per
			// batch, not per enemy.
			int count = UnityEngine.Random.Range(1, attribute.addNum + 1);
			for(int i = 0; i < count; i++)
			{
				Z3Actor enemy = createEnemy();
				
				Vector3 pos = getStartPos();
				Vector3 dirVec = endPos - pos;
				dirVec.x = 0;
				dirVec.z = 0;
				enemy.startFly(pos, dirVec, RandomOnUnitSphere2d(), 0.0f);

			}
		}
	}
	protected Z3Actor createEnemy()
	{
		
		GameObject eg = GameObject.Instantiate( enemyPrefab[UnityEngine.Random.Range(0, enemyPrefab.Length)].gameObject );
		eg.transform.parent = this.enemyRoot;
		eg.name = "enemy" + _index++;
		
		Z3Actor enemy = eg.GetComponent<Z3Actor>();
		setEnemyAttribute(enemy);
		return enemy;
	}
	
	private void setEnemyAttribute(Z3Actor enemy)
	{
		float timer = MyActor.singleton.timer;
		
		
		int maxIndex = 1;
		
		int i = 0;
		foreach(EnemyAttribute ea in enemyAttributes)
		{
			if(timer < ea.timeLevel)
			{
				break;
			}
			i++;
		}
		// i counts the timeLevel thresholds the timer has passed. After clamping, maxIndex-1 and
		// maxIndex are neighbouring entries, which needs at least two entries.
		maxIndex = i;
		
		// Example with timeLevels 30, 60, 90: timer 45 gives i = 1 and entries 0 and 1; timer 100
		// gives i = 3, clamped to 2, so entries 1 and 2; timer 10 gives i = 0, raised to 1.
		if(maxIndex <= 0) maxIndex = 1;
		if(maxIndex >= enemyAttributes.Length) maxIndex--;
		
		EnemyAttribute minEnemyAttribute = enemyAttributes[maxIndex-1];
		EnemyAttribute maxEnemyAttribute = enemyAttributes[maxIndex];
		
		setEnemyAttribute(enemy, minEnemyAttribute, maxEnemyAttribute, timer);
	}
	
	private void setEnemyAttribute(Z3Actor enemy, EnemyAttribute minEnemyAttribute, EnemyAttribute maxEnemyAttribute, float timer)
	{
		float t = 0;
		
		// t is the timer's position between the two levels, clamped to 0..1: levels 30 and 60 with
		// timer 45 give t = 0.5, so HP 50 and 100 blend to 75.
		if(timer < minEnemyAttribute.timeLevel)
			t = 0;
		else if(timer > maxEnemyAttribute.timeLevel)
			t = 1;
		else
			t = (timer - minEnemyAttribute.timeLevel) / (maxEnemyAttribute.timeLevel - minEnemyAttribute.timeLevel);
		
		
		int hp = (int)Mathf.Lerp(minEnemyAttribute.HP, maxEnemyAttribute.HP, t); 
		
		float max_vel = Mathf.Lerp(minEnemyAttribute.vel, maxEnemyAttribute.vel, t); 
		float fly2CommodeTime = Mathf.Lerp(minEnemyAttribute.fly2CommodeTime, maxEnemyAttribute.fly2CommodeTime, t);
		
		
		
		// Each enemy gets a random hp between the lower entry's HP and the blended value, and a
		// flight time between 75% of the lower entry's and 125% of the blended one.
		enemy.hp = (int)Mathf.Lerp(minEnemyAttribute.HP, hp, UnityEngine.Random.value);
		enemy.minVel = minEnemyAttribute.vel;
		enemy.maxVel = max_vel;
		enemy.fly2CommodeTime = Mathf.Lerp(minEnemyAttribute.fly2CommodeTime * 0.75f, fly2CommodeTime * 1.25f, UnityEngine.Random.value);
	}
	
	
	protected Vector3 RandomOnUnitSphere2d()
	{
		Vector3 result = UnityEngine.Random.onUnitSphere;
		result.y = 0;
		result.Normalize();
		return result;
	}
	
	
	public Vector3 endPos
	{
		get{
			return Vector3.Lerp(this.endPos0, this.endPos1, UnityEngine.Random.value);
		}
	}
	
	protected void randomStartPos()
	{
		// Spinning startPosRoot by a random angle moves its first child to a random point on a
		// circle around it, which getStartPos then reads.
		startPosRoot.RotateAroundLocal(Vector3.up, UnityEngine.Random.Range(0f, 360f));
	}
	public Vector3 getStartPos()
	{
		randomStartPos();
		return startPosRoot.GetChild(0).position;
	}


    private Transform m_EnemyRoot;
    public void AllKill(bool bADKill = false)
    {
        if (m_EnemyRoot == null)
        {
            m_EnemyRoot = GameObject.Find("enemyRoot").transform;
        }
        Z3Actor[] actors = m_EnemyRoot.GetComponentsInChildren<Z3Actor>();

        foreach (Z3Actor ea in actors)
        {
            if (!bADKill)
            {
                ea.transform.parent = App.singleton.temp;
            }
            var rigid = ea.GetComponent<Rigidbody>();
            if (rigid != null)
            {
                rigid.isKinematic = false;
                // The push scales with the enemy's world position, so enemies farther from the
                // origin are pushed harder.
                rigid.AddForce(ea.transform.position * Zoo3.singleton.forceScale);
            }

            ea.hurt(ea.hp);
            GameObject g = Instantiate(sankai, ea.transform.position, ea.transform.rotation) as GameObject;
            g.transform.parent = ea.transform;
            Destroy(g, 0.3f);
        }
    }
}
