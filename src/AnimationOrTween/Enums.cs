/*
 * Declares shared enums and interfaces with no logic of their own, so other classes can handle
 * challenges, activatable objects, unlockable items, upgrades, player animation and purchases
 * through common contracts. Several enums end in a sentinel (ArtifactCount, None, Max) placed
 * after the real entries, so its numeric value equals the number of entries before it.
 */
using UnityEngine;

public enum ArtifactId
{
	Artifact_1,
	Artifact_2,
	Artifact_3,
	/// <summary>
	/// Values count up from zero, so ArtifactCount is 3, the number of artifacts; an id added above
	/// it keeps that true.
	/// </summary>
	ArtifactCount
}

public enum Boost
{
	EnemyNuke = 0,
	MomToss,
	HigherJumping,
	GroundPound,
	ArtifactCompass,
	/// <summary>
	/// None is 5, one past the last real boost, so "no boost" never takes a real boost's value.
	/// </summary>
	None
}

public enum DeathReason
{
	HitFromAbove = 0,
	DeathTouch,
	FireDeath,
	FallDeath,
	ExplosionDeath,
	BigBurtSlam,
	SpikeTrap,
	CannonDroidDeath,
	DodoEgg,
};

public enum EffectFlag
{
	None = 0,
	Invulnerable,
	WallDestroyer,
	CurrencyMagnet,
	EnemyFreeze,
	CoinMultiplier,
	DeathTouch,
	PointMultiplier,
	WorldObjectDestroyer,
	DroidCannon,
	/// <summary>
	/// Max is 10, one past DroidCannon, and None takes 0. The values are sequential, not powers of
	/// two, so they cannot be combined with bitwise OR.
	/// </summary>
	Max
}

public enum FlagCheckType
{
	Any,
	All
};

/// <summary>
/// SerializedString is the only settable member; progress, data and completion are read-only to
/// callers.
/// </summary>
public interface RW_ChallengeBase
{
	int RankPoints();
	int RequiredParams();
	string Text
	{
		get;
	}
	string SerializedString
	{
		get;
		set;
	}
	int CurrentProgress
	{
		get;
	}
	int MaxProgress
	{ 
		get;
	}
	ChallengeData Data
	{
		get;
	}
	bool Completed
	{
		get;
	}
	void LevelStart();
	void LevelComplete();
	void LevelRestart();
};

public interface RW_Activation_Object
{
	UnityEngine.GameObject ActivationObject
	{
		get;
	}
	UnityEngine.Vector3 ActivationPosition
	{
		get;
	}

	void OnActivated();
	void OnDeactivated();
};

public enum RW_LevelMode
{
	Normal,
	NoShield,
	NoPowerups,
}

public interface IUnlockItemInterface
{
	bool UnlockItem();
	string ItemName
	{
		get;
	}
	string Description
	{
		get;
	}
	string UnlockDescription
	{
		get;
	}
	int UnlockCost
	{
		get;
	}
	bool IsLocked
	{
		get;
	}
	bool CanUnlock
	{
		get;
	}
	string LogoSpriteName
	{
		get;
	}
	UIAtlas LogoSpriteAtlas
	{
		get;
	}
};

public interface IUpgradeDialogInterface
{
	int UpgradeSkill();
	string Description
	{
		get;
	}
	string LogoSpriteName
	{
		get;
	}
	UIAtlas LogoSpriteAtlas
	{
		get;
	}
	int Rank
	{
		get;
	}
	int TotalRanks
	{
		get;
	}
	int CurrentUpgradeCost
	{
		get;
	}
	string CurrentUpgradeDescription
	{
		get;
	}
};

public enum PowerupType
{
	PT_CurrencyMagnet,
	PT_Invulnerability,
	PT_Destroyer,
	PT_FreezeEnemies,
	PT_PointMultiplier,
	PT_Resurrect,
	PT_Transformation,
	PT_CannonDroid
};

public interface RW_Player_Animation
{
    bool Bouncing { get; }
    bool Grounded { get; }
    float YVelocity { get; }
	
    /// <summary>
    /// TimeInAir is the only property here that callers can set.
    /// </summary>
    float TimeInAir
    {
		get;
		set;
    }
    bool Jump { get; }
    bool DoubleJump { get; }
    bool IsSlaming { get; }
    bool IsAttacking { get; }
    bool IsInIdle { get; }
    bool IsTransforming { get; }
    bool IsInGroundSlam { get; }
    bool IsInLevelStart { get; }
    bool IsInLevelEnd { get; }

    void TriggerBounce();
    void ResetBounce();
    void ResetJumpState();

    void UpdateMovement(bool grounded, float velocity);

    /// <summary>
    /// slamID and attackID default to -1 when a caller passes none.
    /// </summary>
    void PerformSlam(int slamID = -1);
    void PerformDoubleJump();
    void PerformJump();
    void PerformVerticalBounce();
    void PerformAttack(int attackID = -1);
    void PerformIdle();
    void PerformTossIdle();
    void PerformLevelStart();
    void PerformLevelEnd();
    void StopIdle();
    void ToGroundSlamPose();
    void ToGroundSlam();
    float ToBigBurt();
    float FromBigBurt();
    float ToBurt();
    float FromBurt();
    void PerformButtSlam();
    void PerformBigfootCheer(bool inAir = false);
    void PerformCannonShoot();
};

public interface IAnimationEventReceiver
{
    void OnAnimationEvent(string parameter);
};

namespace AnimationOrTween
{
	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is 0, so a field left at its default value does no enable step.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay,
	}

	public enum DisableCondition
	{
		/// <summary>
		/// These values line up with Direction (Reverse -1, Forward 1), so after a cast a direction
		/// can be compared with them by number.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	public enum Direction
	{
		/// <summary>
		/// Signed values let a direction act as a sign, and Toggle is 0, the default value of the
		/// enum.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse
	}
};

namespace tk2dRuntime
{
	/// <summary>
	/// Provide tk2dRuntime.SpriteCollectionManager access to check whether the list of sprite collections being
	/// built need to also force the building of their dependencies before continuing
	/// </summary>
	public interface ISpriteCollectionForceBuild
	{
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		void ForceBuild();
	}	
}

public interface IIAPPlatformInterface
{
	void Initialize(GameObject notificationObject, string notificationMethodName);
	void LoadProductsFromJSON();
	void RestorePurchases();
	void Refresh();
	bool CanMakePayments();
	bool HasProductList();
	string GetProducts();	
	string ProductInfo(string productID);
	void PurchaseItem(string productID);
	void DestroyObject();
};
