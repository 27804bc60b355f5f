/*
 * Defines the contract every player movement state implements: Start when it becomes active,
 * Update each frame and Stopped when it is left, plus callbacks for collisions, kills, damage,
 * death and animation events.
 */
using System;
using UnityEngine;

[System.Serializable]
public abstract class RW_Player_Movement_Base {
    public abstract void Reset();
    public abstract void Start();
    public abstract void Update();
    public abstract void Stopped();
    public abstract void OnAIKilled(GameObject gameObject, DeathReason reason);
    public abstract void OnHitObject(ControllerColliderHit hit);
    public abstract void OnDamage();
    public abstract void OnDeath();
    public abstract void OnAnimationEvent(string eventName);
    public abstract bool CanTransform();
}
