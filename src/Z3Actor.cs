/*
 * Drives one flying enemy through an endless chain of tweens: startFly, a collision or a hit
 * queues a movement tween, and nearly every movement's onComplete calls randomFly, which picks the
 * next pattern, so the actor keeps flying, hovering or perching. While a tween runs,
 * updateWithTouch sweeps a sphere along the step just taken and either perches the actor through
 * stop or bounces it with a new fly. Update counts down fly2CommodeTime; once it runs out, the
 * actor heads for the shared target at Zoo3.singleton.shit, and touching it calls gameOver, which
 * affects every actor. hit, onDead and the trigger callbacks break into the chain and share state
 * through _hitting, _touchNormal and hp.
 */
using UnityEngine;

public class Z3Actor : Actor {
    private Vector3 _lastPos;
    private bool _rotAnim;
    /// <summary>
    /// Each name maps to the Equations function of the same name in getRandomEquation; MaxCount is
    /// only the count used as the exclusive upper bound there, so a new curve must go before it and
    /// needs its own case.
    /// </summary>
    public enum Enum {
        linear, inCubic, outCubic, inOutCubic, outInCubic, inBack, outBack, inOutBack, MaxCount
    };

    public Animation _animation;
    /// <summary>
    /// Length in seconds of the fei_qingqu clip; fly5 hovers for one to two of these, and zero
    /// makes Awake read it from the clip.
    /// </summary>
    public float fei_qingqu_length;
    public MeshRenderer m_HeadMesh;
    public Texture m_headhhTex;
    public Texture m_headTex;

    public MeshRenderer m_FlyMesh_1;
    public MeshRenderer m_FlyMesh_2;

    //flyActor parameter//////
    private bool _hitting;
    public float radius = 0.6f;
    public float maxVel = 5f;
    public float minVel = 1f;
    public float maxStopTime = 5f;
    public float minStopTime = 2f;
    public float maxFlyTime = 5f;
    public float minFlyTime = 2.5f;
    /// <summary>
    /// Normal of the surface the actor is perched on; Vector3.zero means airborne, which hit checks
    /// before choosing to dodge.
    /// </summary>
    private Vector3 _touchNormal = Vector3.zero;
    private bool bfirst = true;
    protected bool touchEnable = true;

    /// <summary>
    /// Seconds until the commode phase. A positive value counts down in Update; at or below zero
    /// randomFly treats it as expired and sets it to -100, and -100 or lower marks the phase in
    /// randomFly and hit, while OnTriggerEnter only needs it below zero.
    /// </summary>
    public float fly2CommodeTime = 5f;
    [System.NonSerialized]
    public float hitTime;

    /// <summary>
    /// Throws if no Animation is found, since most methods play clips. Reading .material gives each
    /// actor its own material instance, so later texture and colour changes stay per actor.
    /// </summary>
    protected virtual void Awake() {
        if (_animation == null) {
            _animation = GetComponentInChildren<Animation>();
        }
        if(_animation == null){
            throw new System.Exception();
        }
        if (fei_qingqu_length == 0) {
            fei_qingqu_length = _animation.GetClip("fei_qingqu").length;
        }
        m_HeadMesh.material.shader = Shader.Find("Mobile1/Diffuse");
        m_FlyMesh_1.material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
        m_FlyMesh_2.material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
    }
    /// <summary>
    /// The first actor to start while no actor carries the buzzing sound takes it: the shared sound
    /// object is parented to it at zero offset and played; onDead hands it on.
    /// </summary>
    protected virtual void Start() {
        hitTime = Zoo3.singleton.maxHitTime;
        if (Zoo3.singleton.currHouseflyWithSound == null) {
            Zoo3.singleton.currHouseflyWithSound = this.transform;
            Zoo3.singleton.houseflySound.parent = this.transform;
            Zoo3.singleton.houseflySound.localPosition = Vector3.zero;
            Zoo3.singleton.houseflySound.GetComponent<AudioSource>().Play();
        }
    }
   
    /// <summary>
    /// Places the actor at startPos facing dir, then after delayTime eases it by the offset over
    /// four seconds on an overshooting outBack curve before the random chain begins.
    /// </summary>
    public void startFly(Vector3 startPos,Vector3 by,Vector3 dir,float delayTime) {
        this.transform.forward = dir;
        this.transform.position = startPos;
        onFly();
        Tween tween = new Tween(transform, 4, delayTime, Equations.outBack);
        tween.by("position", by);
        tween.onComplete = randomFly;
        App.tweener.addTweenRemoveLast(tween);
    }

    /// <summary>
    /// Commode-phase and game-over checks come first and override the random pick.
    /// </summary>
    protected virtual void randomFly() {
        const float ratio = (float)1 / 6;
        float choiceValue = Random.value;
        float v = Random.Range(minVel, maxVel);
        float t = Random.Range(minFlyTime, maxFlyTime);
        Vector3 d;
        // In the commode phase each leg heads straight for the target with a random curve;
        // BiaoQing only adds the face if it is missing.
        if (fly2CommodeTime <= -100f) {
            d = (Zoo3.singleton.shit.position - this.transform.position).normalized;
            BiaoQing();
            fly(v, t, d, 0, getRandomEquation());
        } else if (fly2CommodeTime <= 0) {
            fly2CommodeTime = -100;
            fly2CommodeTips();
            BiaoQing();
            fly5();
        } else if (Zoo3.singleton.isGameOver) {
            fly5();
        } else {
            // choiceValue is tested against sixths from the top, one sixth per pattern; for
            // example 0.55 fails > 0.833 and > 0.667 but passes > 0.5, so fly2 runs.
            d = UnityEngine.Random.onUnitSphere;
            if (choiceValue > ratio * 5) {
                fly(v, t, d, 0, getRandomEquation());
            } else if (choiceValue > ratio * 4) {
                fly1(v, t, d, 0, getRandomEquation());
            } else if (choiceValue > ratio * 3) {
                fly2(v, t, d, 0, getRandomEquation());
            } else if (choiceValue > ratio * 2) {
                fly3(v, t, d, 0, getRandomEquation());
            } else if (choiceValue > ratio * 1) {
                fly4(v, t, d, 0, Equations.inOutCubic);
            } else {
                fly5();
            }
        }
    }

    //直线运动
    protected void fly(float v, float t, Vector3 d, float dt, Equations.Function equ) {
        // Passes speed v, duration t and direction d to the tween's move step, checking for
        // collisions on each update.
        onFly();
        Tween tween = new Tween(transform, equ);
        tween.move("position", v, t, d).Delay(dt);
        tween.onUpdate = updateWithTouch;
        tween.onComplete = randomFly;
        App.tweener.addTweenRemoveLast(tween);
    }
    //一个摆动
    protected void fly1(float v, float t, Vector3 d, float dt, Equations.Function equ) {
        onFly();
        DoubleTweens tween = new DoubleTweens(transform, equ);
        tween.move("position", v, t, d).Delay(dt);
        tween.onUpdate = updateWithTouch;
        tween.onComplete = randomFly;
        Tween tween2 = new Tween(new AddPosWrap(transform, Vector3.zero), t, 0, Equations.sin);
        tween2.to("addPosition", Vector3.Cross(Camera.main.transform.forward, d) * Random.Range(-maxVel, maxVel));
        tween.tween2 = tween2;
        App.tweener.addTweenRemoveLast(tween);
    }
    //两个摆动
    protected void fly2(float v,float t,Vector3 d,float dt,Equations.Function equ){
        onFly();
        // Each of the two legs gets half the time, so the out-and-back lasts as long as one fly1
        // leg would.
        t /= 2;
        DoubleTweens tween = new DoubleTweens(transform, equ);
        tween.move("position", v, t, d).Delay(dt);
        tween.onUpdate = updateWithTouch;
        Tween tween2 = new Tween(new AddPosWrap(transform, Vector3.zero), t, 0, Equations.sin);
        tween2.to("addPosition", Vector3.Cross(Camera.main.transform.forward, d) * Random.Range(-maxVel, maxVel));
        tween.tween2 = tween2;
        App.tweener.addTweenRemoveLast(tween);
        // The second leg negates v with the same d, so the actor returns roughly along its path
        // with a fresh sway; only this leg continues the chain.
        tween.onComplete = () => {
            tween = new DoubleTweens(transform, equ);
            tween.move("position", -v, t, d).Delay(dt);
            tween.onUpdate = updateWithTouch;
            tween2 = new Tween(new AddPosWrap(transform, Vector3.zero), t, 0, Equations.sin);
            tween2.to("addPosition", Vector3.Cross(Camera.main.transform.forward, d) * Random.Range(-maxVel, maxVel));
            tween.tween2 = tween2;
            tween.onComplete = randomFly;
            App.tweener.addTweenRemoveLast(tween);
        };
    }

    public Vector3 _vel {
        get;
        set;
    }

    //圆周
    protected void fly3(float v, float t, Vector3 d, float dt, Equations.Function equ) {
        onFly();
        // Euler angles from onUnitSphere * 2 are each at most 2 degrees, and rot is applied to d
        // on every update, so the heading keeps turning by the same small step and the path curls
        // into a loop; the turn is per update and not scaled by time.
        Quaternion rot = Quaternion.Euler(UnityEngine.Random.onUnitSphere * 2);
        Tween tween = new Tween(this, t, dt, equ);
        tween.onUpdate = () => {
            // Position is moved by hand at v units per second along the turning d.
            d = rot * d;
            transform.position += d * App.deltaTime * v;
            updateWithTouch();
        };
        tween.onComplete = randomFly;
        // Registered under the transform key, the same key destroy and onDead remove by.
        App.tweener.addTweenRemoveLast(transform, tween);
    }

    //直线运动，不转向
    protected void fly4(float v, float t, Vector3 d, float dt, Equations.Function equ) {
        onFly();
        Tween tween = new Tween(transform, equ);
        tween.move("position", v, t, d).Delay(dt);
        tween.onUpdate = updateWithTouch;
        tween.onComplete = randomFly;
        App.tweener.addTweenRemoveLast(tween);
        // Cleared after onFly, which sets it true, so updateWithTouch leaves rotation alone and
        // the actor slides without turning.
        _rotAnim = false;
    }

    //停在原地
    protected void fly5() {
        onFly();
        // The tween moves nothing; it only times the return to randomFly while fei_qingqu plays
        // and fei is queued after it.
        Tween tween = new Tween(transform, Random.Range(fei_qingqu_length, fei_qingqu_length * 2f), 0, Equations.linear);
         tween.onComplete = randomFly;
        App.tweener.addTweenRemoveLast(tween);
        _animation.CrossFade("fei_qingqu", .25f);
        _animation.CrossFadeQueued("fei", .25f);
    }

    /// <summary>
    /// Casts a sphere of the given radius from _lastPos to the current position against sceneLayer
    /// and sceneLayer1, so a large step cannot skip past geometry. A hit either perches the actor
    /// or starts a bounce, and _lastPos is updated on each path that moved, so the next sweep
    /// starts from the corrected position.
    /// </summary>
    private void updateWithTouch() {
        // No movement would mean a zero-length cast and a zero direction, so the sweep is skipped.
        if (transform.position == _lastPos) {
            return;
        }
        Vector3 dir = transform.position - _lastPos;
        float dist = dir.magnitude;
        dir.Normalize();
        Ray ray = new Ray(_lastPos, dir);
        RaycastHit[] hits = Physics.SphereCastAll(ray, radius, dist, (int)(Zoo3.singleton.sceneLayer | Zoo3.singleton.sceneLayer1));
        if (hits.Length > 0) {
            Vector3 normal = Vector3.zero;
            Vector3 pos = Vector3.zero;
            bool hasFly = false;
            foreach (RaycastHit hitInfo in hits) {
                normal += hitInfo.normal;
                pos += hitInfo.point;
                // The layer bit is compared with the whole sceneLayer1 mask, so this matches only
                // when that mask holds exactly this one layer; touching it rules out perching.
                if ((1 << hitInfo.transform.gameObject.layer) == (int)(Zoo3.singleton.sceneLayer1)) {
                    hasFly = true;
                }
            }
            // All hits are averaged into one contact point and normal, and the actor is placed
            // half a unit off that point. Opposing normals can cancel to zero, which fails the
            // perch test and sends the actor off in a purely random direction.
            normal /= hits.Length;
            pos /= hits.Length;
            transform.position = pos + normal * .5f;
            dir = Vector3.Reflect(dir, normal);
            // Reflecting only flips the normal component, so this measures the approach angle:
            // head-on (dir = -normal, |dot| = 1) perches, while meeting the surface at less than
            // about 37 degrees (sine below 0.6) bounces.
            if (Mathf.Abs(Vector3.Dot(normal, dir)) > .6f && !hasFly && touchEnable) {
                stop(normal, pos);
                _lastPos = transform.position;
                return;
            } else {
                // Adding 1.25 times the normal to a random unit vector gives a heading with a
                // positive normal component whenever the averaged normal has unit length, as with
                // a single hit, so the actor leaves the surface.
                dir = (Random.onUnitSphere + normal * 1.25f).normalized;
                fly(Random.Range(minVel, maxVel), Random.Range(2.5f, 5f), dir, 0, Equations.outCubic);
            }
        }
        _lastPos = transform.position;
        // Turns 10% per update toward the horizontal heading, which after a bounce is the
        // reflected direction; a purely vertical move leaves the rotation unchanged.
        if (_rotAnim) {
            dir.y = 0;
            if (dir != Vector3.zero) {
                this.transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(dir), .1f);
            }
        }
    }

    /// <summary>
    /// Storing the normal marks the actor as perched; after a random stop time randomFlyByStop
    /// takes off again. The two-unit push along the normal comes on top of the half unit
    /// updateWithTouch already applied.
    /// </summary>
    private void stop(Vector3 n, Vector3 pos) {
        _touchNormal = n;
        Tween tween = new Tween(transform, Random.Range(minStopTime, maxStopTime), 0, Equations.linear);
        tween.onComplete = randomFlyByStop;
        App.tweener.addTweenRemoveLast(tween);
        transform.position += _touchNormal * 2;
        // A normal within about 26 degrees of straight up (y > 0.9) counts as a floor; anything
        // steeper plays shang_pa and keeps the actor turning to face into the surface.
        if (_touchNormal.y > 0.9f) {
            _animation.CrossFade("zhan_qingqu", .25f);
        } else {
            _animation.CrossFade("shang_pa", .25f);
            tween.onUpdate = updateInStop;
        }
    }

    private void updateInStop() {
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(-_touchNormal), .1f);
    }

    /// <summary>
    /// Takes off with the same normal-biased heading as a bounce, then clears _touchNormal so hit
    /// treats the actor as airborne again.
    /// </summary>
    private void randomFlyByStop() {
        Vector3 dir = (Random.onUnitSphere + _touchNormal * 1.25f).normalized;
        fly(Random.Range(minVel, maxVel), Random.Range(minFlyTime, maxFlyTime), dir, 0, Equations.outCubic);
        _touchNormal = Vector3.zero;
        _animation.Play("fei");
    }

    /// <summary>
    /// Every call resets hitTime and ends in rbActor.onHit. While a dodge from an earlier hit runs,
    /// later hits only pass through. A living actor shows a spray one unit toward the camera; above
    /// half of maxHp and airborne it dodges with a fast swaying fly1, otherwise it takes the hit
    /// force as a physics body for one to four seconds before the chain resumes.
    /// </summary>
    public override bool hit(Vector3 dir, Vector3 hitPoint, Rigidbody rb) {
        hitTime = Zoo3.singleton.maxHitTime;
        if (_hitting) {
            return rbActor.onHit(dir, hitPoint, rb);
        }
        Zoo3 game = Zoo3.singleton;
        if (hp > 0) {
            GameObject sprayClone = GameObject.Instantiate(game.sprayPrefab);
		    sprayClone.transform.parent = App.singleton.temp;		  	
			sprayClone.transform.position = transform.position - Camera.main.transform.forward;
			sprayClone.transform.rotation = Camera.main.transform.rotation;
            if (hp > Zoo3.singleton.maxHp * 0.5f && _touchNormal == Vector3.zero) {
                _hitting = true;
                // In the commode phase the dodge points away from the target; otherwise it follows
                // the shot direction plus twice a random unit vector, which can outweigh the shot.
                if (fly2CommodeTime <= -100) {
                    Vector3 d = (transform.position - Zoo3.singleton.shit.position).normalized;
                    fly1(Random.Range(minVel, maxVel) * 2, Random.Range(minFlyTime, maxFlyTime), d, 0, Equations.linear);
                } else {
                    fly1(Random.Range(minVel, maxVel) * 2, Random.Range(minFlyTime, maxFlyTime), (dir.normalized + Random.onUnitSphere*2f).normalized, 0, Equations.linear);
                }
            } else {
                // The body stops being kinematic so the force acts; the timing tween then calls
                // randomFly, whose next pattern runs onFly and makes it kinematic again.
                rbActor.mainRigidBody.isKinematic = false;
                rbActor.mainRigidBody.AddForceAtPosition(dir* game.forceScale, hitPoint);
                Tween tween = new Tween(transform, Random.Range(1f, 4f), 0, Equations.linear);
                tween.onComplete = randomFly;
                App.tweener.addTweenRemoveLast(tween);
                _animation.Stop();
            }
        }
        return rbActor.onHit(dir, hitPoint, rb);
    }

    /// <summary>
    /// Reset at the start of each flying pattern: clears the dodge flag, returns the rigidbody to
    /// kinematic control, restarts the sweep origin at the current position so no stale segment is
    /// cast, enables turning, and keeps fei playing without restarting it.
    /// </summary>
    private void onFly() {
        _hitting = false;
        rbActor.mainRigidBody.isKinematic = true;
        _lastPos = transform.position;
        _rotAnim = true;
        if (!_animation.IsPlaying("fei")) {
            _animation.Play("fei");
        }
    }

	/// <summary>
	/// A living actor that leaves the camera's view re-enters from EnemyCreator's start position;
	/// zeroing x and z keeps only the vertical part of the offset to endPos, and the actor keeps
	/// its heading during the one-second delay.
	/// </summary>
	private void OnBecameInvisible(){
		if (hp > 0) {
			EnemyCreator ec = EnemyCreator.singleton;
			Vector3 startPos = ec.getStartPos();
            Vector3 dir = ec.endPos - startPos;
            dir.x = 0;
            dir.z = 0;
            startFly(startPos, dir, transform.forward, 1f);
		}
	}

    /// <summary>
    /// Leaving flyScope turns the actor back toward its centre; the raw offset is added before
    /// normalising, so the farther out the actor is, the less the random unit vector bends the
    /// return. Leaving flyScope1 respawns it as going off screen does.
    /// </summary>
    protected virtual void OnTriggerExit(Collider other) {
        if (hp <= 0) {
            return;
        }
        if (other == Zoo3.singleton.flyScope) {
            Vector3 dir = other.transform.position - this.transform.position;
            dir = (Random.onUnitSphere + dir).normalized;
            fly(Random.Range(minVel, maxVel), Random.Range(minFlyTime, maxFlyTime), dir, 0, Equations.outCubic);
        } else if (other == Zoo3.singleton.flyScope1) {
            print("other == EnemyCreator.singleton.flyScope1");
            OnBecameInvisible();
        }
    }
    void OnTriggerEnter(Collider other){
        if (hp <= 0) {
            return;
        }
        // OnTriggerStay also runs this, so inside commodeScope a new flee leg starts on each
        // physics step; the target ends the game only once the countdown has passed zero.
        if (other.name == "commodeScope") {
            Vector3 d = this.transform.position - other.transform.position;
            fly(Random.Range(minVel, maxVel), Random.Range(minFlyTime, maxFlyTime), d.normalized, 0, Equations.outCubic);
        } else if (fly2CommodeTime < 0 && other.transform == Zoo3.singleton.shit) {
            gameOver();
        }
    }

    void OnTriggerStay(Collider other) {
        OnTriggerEnter(other);
    }

    /// <summary>
    /// Setting hp to -1 first makes the trigger and visibility handlers ignore the actor, and
    /// removing its transform-keyed tweens keeps the chain from continuing.
    /// </summary>
    public override void destroy() {
        hp = -1;
        App.tweener.removeByKey(transform);
        base.destroy();
    }

    protected Equations.Function getRandomEquation() {
        // Random.Range with int bounds excludes the maximum, so each of the eight curves has an
        // equal chance, and the throw is reached only if a value without a case is added before
        // MaxCount.
        switch((Enum)Random.Range(0,(int)Enum.MaxCount)){
            case Enum.linear : return Equations.linear;
            case Enum.inCubic : return Equations.inCubic;
            case Enum.outCubic : return Equations.outCubic;
            case Enum.inOutCubic : return Equations.inOutCubic;
            case Enum.outInCubic : return Equations.outInCubic;
            case Enum.inBack : return Equations.inBack;
            case Enum.outBack : return Equations.outBack;
            case Enum.inOutBack : return Equations.inOutBack;
        }
        throw new System.Exception();
    }

    protected override void onDead() {
        base.onDead();
        // Both keys are cleared: movement under transform and the colour loop from fly2CommodeTips
        // under this.
        App.tweener.removeByKey(transform);
        App.tweener.removeByKey(this);
        foreach (Rigidbody rb in rbActor.rigidbodys) {
            Renderer[] rens = rb.GetComponentsInChildren<Renderer>();
            foreach (Renderer ren in rens) {
                ren.material.color = Color.white;
            }
        }
        _animation.Stop();
        // If this actor carried the buzzing sound, or no actor did, the sound returns to the game
        // object and then goes to a random actor under enemyRoot; if that pick has no hp left the
        // sound stays off until a later Start claims it.
        if (Zoo3.singleton.currHouseflyWithSound == this.transform || Zoo3.singleton.currHouseflyWithSound == null) {
            Zoo3.singleton.currHouseflyWithSound = null;
            Zoo3.singleton.houseflySound.parent = Zoo3.singleton.transform;
            Zoo3.singleton.houseflySound.GetComponent<AudioSource>().Stop();
            Z3Actor[] actors = EnemyCreator.singleton.enemyRoot.GetComponentsInChildren<Z3Actor>();
            if (actors.Length > 0) {
                Z3Actor enemy = actors[Random.Range(0, actors.Length)];
                if (enemy.hp > 0) {
                    Zoo3.singleton.houseflySound.parent = enemy.transform;
                    Zoo3.singleton.houseflySound.localPosition = Vector3.zero;
                    Zoo3.singleton.currHouseflyWithSound = enemy.transform;
                    Zoo3.singleton.houseflySound.GetComponent<AudioSource>().Play();
                } 
            }
        }
        // Finds the face and effect children by the names BiaoQing and fly2CommodeTips gave them.
        Transform biaoQingTransform = this.transform.Find("BiaoQing");
        if (biaoQingTransform != null) {
            Destroy(biaoQingTransform.gameObject);
        }
        Transform fly2CommodeEffectTransform = this.transform.Find("fly2CommodeEffect");
        if (fly2CommodeEffectTransform != null) {
            Destroy(fly2CommodeEffectTransform.gameObject);
        }
        if (GetComponent<AudioSource>() != null) {
            GetComponent<AudioSource>().clip = Zoo3.singleton.deadSound;
            GetComponent<AudioSource>().Play();
        }
        GameObject deadEffectClone = GameObject.Instantiate(Zoo3.singleton.deadEffectPrefab);
        deadEffectClone.transform.position = this.transform.position;
        GameUI.singleton.propTimeAdd();
    }

    protected override void onHurt(int v) {
        // Any damage is reported to the player actor's hit tally.
        MyActor.singleton.hitOnes();
    }





    /// <summary>
    /// Counts down only while the app is playing. Each timer stops once it reaches zero or below,
    /// so fly2CommodeTime can end slightly negative, which randomFly and OnTriggerEnter treat as
    /// expired until randomFly sets -100.
    /// </summary>
    protected virtual void Update() {
        if (App.singleton.isPlaying) {
            if (hitTime > 0) {
                hitTime -= App.deltaTime;
            }
            if (fly2CommodeTime > 0) {
                fly2CommodeTime -= App.deltaTime;
            }
            // The head shows m_headhhTex while either qingqu clip plays and m_headTex otherwise,
            // assigning only when the texture differs.
            if (_animation.isPlaying) {
                if (_animation.IsPlaying("zhan_qingqu") || _animation.IsPlaying("fei_qingqu")) {
                    if (m_HeadMesh.material.mainTexture != m_headhhTex) {
                        m_HeadMesh.material.mainTexture = m_headhhTex;
                    } 
                } else {
                    if (m_HeadMesh.material.mainTexture != m_headTex) {
                        m_HeadMesh.material.mainTexture = m_headTex;
                    }
                }
            } else {
                if (m_HeadMesh.material.mainTexture != m_headTex) {
                    m_HeadMesh.material.mainTexture = m_headTex;
                }
            }
        }
    }

    public void fly2CommodeTips() {
        if (hp <= 0) {
            return;
        }
        Zoo3 zoo3 = Zoo3.singleton;
        // A tween already keyed by this, as the colour loop below is, makes later calls return, so
        // the tips run once per actor.
        if (App.tweener.hasTween(this)) {
            return;
        }
        // Loops the material's main colour toward tinyHpColor over tinyHpTime, then plays the tip
        // sound on the actor's own AudioSource if it has one.
        TweenLoop tween = new TweenLoop(new ArrayMatWrapper(this,string.Empty), zoo3.tinyHpTime, 0, true, Equations.outCubic);
        tween.to("mainColor", zoo3.tinyHpColor);
        App.tweener.addTween(this, tween);
        if (GetComponent<AudioSource>() != null) {
            GetComponent<AudioSource>().clip = Zoo3.singleton.fly2CommodeTipsSound;
            GetComponent<AudioSource>().Play();
        }
        GameObject fly2CommodeEffectClone = GameObject.Instantiate(Zoo3.singleton.fly2CommodeEffect);
        fly2CommodeEffectClone.name = "fly2CommodeEffect";
        // The prefab's local position is read before parenting and restored after, so it serves as
        // an offset from the actor.
        Vector3 pos = fly2CommodeEffectClone.transform.localPosition;
        fly2CommodeEffectClone.transform.parent = this.transform;
        fly2CommodeEffectClone.transform.localPosition = pos;
    }

    public void BiaoQing() {
        // Adds the face only when no child named BiaoQing exists, so repeated calls from randomFly
        // leave only one.
        Transform biaoQingTransform = this.transform.Find("BiaoQing");
        if (biaoQingTransform == null) {
            Zoo3 zoo3 = Zoo3.singleton;
            biaoQingTransform = GameObject.Instantiate(zoo3.BiaoQingPrefab).transform;
            biaoQingTransform.parent = this.transform;
            biaoQingTransform.name = "BiaoQing";
            biaoQingTransform.localPosition = zoo3.BiaoQingOffset;
            biaoQingTransform.gameObject.AddComponent<Face2Camera>();
        }
    }

    public void gameOver() {
        // Only the first call while the game is not over has any effect. The actor that reached
        // the target gets hp 10000, perches two units higher, turns to the camera and swaps its
        // face for the game-over one; every other actor plays fei_qingqu repeatedly and turns to
        // the camera.
        if (!Zoo3.singleton.isGameOver) {
            Zoo3.singleton.gameOver();
            Z3Actor[] actors = EnemyCreator.singleton.enemyRoot.GetComponentsInChildren<Z3Actor>();
            foreach (Z3Actor actor in actors) {
                if (actor == this) {
                    hp = 10000;
                    stop2();
                    face2Camera();
                    Transform biaoQingTransform = this.transform.Find("BiaoQing");
                    if (biaoQingTransform != null) {
                        Destroy(biaoQingTransform.gameObject);
                    }
                    Transform fly2CommodeEffectTransform = this.transform.Find("fly2CommodeEffect");
                    if (fly2CommodeEffectTransform != null) {
                        Destroy(fly2CommodeEffectTransform.gameObject);
                    }
                     
                    Zoo3 zoo3 = Zoo3.singleton;
                    biaoQingTransform = GameObject.Instantiate(zoo3.gameoverBiaoQingPrefab).transform;
                    biaoQingTransform.parent = this.transform;
                    biaoQingTransform.name = "BiaoQing";
                    biaoQingTransform.localPosition = zoo3.BiaoQingOffset;
                    biaoQingTransform.gameObject.AddComponent<Face2Camera>();


                } else {
                    actor.fly6();
                    actor._animation.PlayQueued("fei_qingqu");
                    actor.face2Camera();
                }
            }
        }
    }
    private void stop2() {
        // Queues ten more plays after the cross-fade, so the clip runs about eleven times in a
        // row; no tween is queued here.
        this.transform.position += Vector3.up * 2;
        _animation.CrossFade("zhan_qingqu", .25f);
        for (int i = 0; i < 10; i++) {
            _animation.PlayQueued("zhan_qingqu");
        }
    }

    /// <summary>
    /// Same repeat as stop2 with fei_qingqu, after onFly resets the flight state.
    /// </summary>
    private void fly6() {
        onFly();
        _animation.CrossFade("fei_qingqu", .25f);
        for (int i = 0; i < 10; i++) {
            _animation.PlayQueued("fei_qingqu");
        }
    }

    private void face2Camera() {
        // Eases the forward vector to the reverse of the camera's forward over half a second so
        // the actor faces the viewer.
        Tween tween = new Tween(this.transform, 0.5f, 0, Equations.outCubic);
        tween.to("forward", -Camera.main.transform.forward);
        App.tweener.addTweenRemoveLast(tween);
    }
}
