/*
 * Declares serializable UnityEvent subclasses, one per argument signature, so the Unity inspector
 * can hold listeners for actor state, collider, damage, health, save-game and argument-less
 * callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable] public class ActorStateEvent : UnityEvent<Actor.State> { };
[System.Serializable] public class ColliderEvent : UnityEvent<Collider2D> { };
[System.Serializable] public class DamageEvent : UnityEvent<Health, float, Projectile, Actor> { };
[System.Serializable] public class HealthEvent : UnityEvent<Health, float, Actor> { };
[System.Serializable] public class SaveGameEvent : UnityEvent<SaveGame> { };
[System.Serializable] public class VoidEvent : UnityEvent { };
