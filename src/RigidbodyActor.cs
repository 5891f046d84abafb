/*
 * Collects the rigid bodies in an actor's hierarchy and starts them all kinematic. Awake registers
 * on the required Actor, then finds mainRigidBody from the inspector, a child named
 * "mainRigidBody" or its own object, throwing if either is missing. onDead moves still-kinematic
 * bodies under App.singleton.temp and lets physics scatter them; destroy removes each collected
 * body's object.
 */
using System;
using UnityEngine;

public class RigidbodyActor : MonoBehaviour
{
    public Rigidbody mainRigidBody;

    private Rigidbody[] _rigidbodys;

    void Awake()
    {
        Actor a = GetComponent<Actor>();
        if (a == null)
        {
            throw new Exception();
        }
        a.rbActor = this;
        if (mainRigidBody == null)
        {
            Transform t = transform.Find("mainRigidBody");
            if (t != null)
            {
                mainRigidBody = t.GetComponent<Rigidbody>();
            }
        }
        if (mainRigidBody == null)
        {
			mainRigidBody = transform.GetComponent<Rigidbody>();
        }
        if (mainRigidBody == null)
        {
            throw new Exception();
        }
		_rigidbodys = GetComponentsInChildren<Rigidbody>();
        foreach(Rigidbody r in _rigidbodys)
        {
            r.isKinematic = true;
        }
    }

    public Rigidbody[] rigidbodys
    {
        get
        {
            return _rigidbodys;
        }
    }

    public Rigidbody getRandomRigidbody(bool isKinematic)
    {
        // One random pick with no retry: returns null when the body's kinematic state differs from
        // the argument or it is mainRigidBody, so callers must handle null.
        Rigidbody r = _rigidbodys[UnityEngine.Random.Range(0, _rigidbodys.Length)];
        if (r.isKinematic == isKinematic && r != mainRigidBody)
        {
            return r;
        }
        else
        {
            return null;
        }
    }

    public bool isKinematic
    {
        set
        {
            foreach (Rigidbody r in _rigidbodys)
            {
                r.isKinematic = value;
            }
        }
    }

    public virtual void onDead()
    {
        foreach (Rigidbody r in _rigidbodys)
        {
            if (r.isKinematic)
            {
				r.transform.parent = App.singleton.temp;
                r.isKinematic = false;
                // A random vector shorter than 1, times 250, pushes each piece up to 250 in a
                // random direction.
                r.AddForce(UnityEngine.Random.insideUnitSphere*250);                
            }
        }
    }

    public virtual bool onHit(Vector3 force, Vector3 point, Rigidbody rb)
    {
        if (rb == mainRigidBody)
        {
            return false;
        }
        return true;
    }

    public virtual void destroy()
    {
        foreach (Rigidbody r in _rigidbodys)
        {
            if (r != null && r.gameObject != null)
            {
                Destroy(r.gameObject);
            }
        }
    }
}
