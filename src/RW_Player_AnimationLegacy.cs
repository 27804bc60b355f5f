/*
 * Drives a legacy Animation component from movement and action calls, using clip names from
 * RW_Player_AnimationInfo. Most state is not stored but worked out from whichever clip is playing:
 * Grounded means Run is playing, and Jump means JumpIn, JumpOut or any Slam clip is playing.
 * Callers pass grounded state and vertical velocity to UpdateMovement, and the private setters
 * then choose which clip to start. Guards keep Run from overriding attacks, idle and transforms.
 * Only DoubleJump keeps a backing field, and callers set TimeInAir themselves.
 */
using AnimationInfo = RW_Player_AnimationInfo;

using UnityEngine;

	public class RW_Player_AnimationLegacy : RW_Player_Animation {
		/// <summary>
		/// Holds the requested double jump, because the clip alone cannot show whether one was
		/// asked for. ResetJumpState clears it on landing.
		/// </summary>
		private bool _doubleJump;

		public Animation animation { get; private set; }
		private AnimationInfo animInfo;

		public RW_Player_AnimationLegacy(Animation inAnimation, AnimationInfo info) {
			animation = inAnimation;
			animInfo = info;
		}

		public float TimeInAir { get; set; }

		#region set/getas
		public  bool Bouncing {
			get {
				return false;
			}
			private set {
			}
		}
		public  bool Grounded {
			get {
				return animation.IsPlaying(animInfo.Run.name);
			}
			private set {
				// Run starts only on a true value, when Run is not already playing and no attack,
				// idle or transform clip is playing. A false value never stops anything.
				if(value && !Grounded && !IsAttacking && !IsInIdle && !IsTransforming) {
                	Play(animInfo.Run.name);
                }
			}
		}
		public  float YVelocity {
			get {
				// The getter gives -1 only while JumpOut plays and 1 at every other time,
				// including on the ground.
				if(animation.IsPlaying(animInfo.JumpOut.name)) {
					return -1f;
				}

				return 1f;
			}
			private set {
				// For example, with velocity -2 and TimeInAir 0.3 nothing happens; at TimeInAir
				// 0.6, not slamming and not in JumpOut, the fall clip fades in. UpdateMovement
				// passes 0 on the ground, which never passes the value < 0 test.
				if(
					// negative YVelocity
					value < 0f 
					// time in air has exceeded threshold 
					&& TimeInAir > 0.5f 
					&& !animation.IsPlaying(animInfo.JumpOut.name) && !IsSlaming
				) {
					// If the player is double-jumping, play jumpout when the double-jump 
					// spin animation almost finishes.
					if(animation.IsPlaying(animInfo.DoubleJump.name)) {
						// normalizedTime 0.8 means 80% of the spin clip has played, so a spin is
						// not cut off early.
						if(animation[animInfo.DoubleJump.name].normalizedTime > 0.8f) {
							CrossFade(animInfo.JumpOut.name, 0.3f);
						}
					} else {
						CrossFade(animInfo.JumpOut.name, 0.3f);
					}
                }
			}
		}
		public  bool Jump {
			get {
				return animation.IsPlaying(animInfo.JumpIn.name) || animation.IsPlaying(animInfo.JumpOut.name) || IsSlaming;
			}
			private set {
				// Checking that JumpIn is not playing keeps repeated jump calls from restarting
				// the clip. A false value does nothing.
				if(value && !animation.IsPlaying(animInfo.JumpIn.name)) {
                      Play(animInfo.JumpIn.name);
                }
			}
		}
		public  bool DoubleJump {
			get {
				return _doubleJump;
			}
			private set {
				_doubleJump = value;

				// The spin clip plays only while a jump state is active. A double jump requested
				// on the ground just sets the flag.
				if(Jump && _doubleJump) {
					Play(animInfo.DoubleJump.name);
				}
			}
		}
		public  bool IsSlaming {
			get {
				for (int i = 0; i < animInfo.Slam.Count; i++) {
                    if (animation.IsPlaying(animInfo.Slam[i].name)) {
                        return true;
                    }
                }

				return false;
			}
		}
		public  bool IsAttacking {
			get {
				for (int i = 0; i < animInfo.Attack.Count; i++) {
                    if (animation.IsPlaying(animInfo.Attack[i].name)) {
                        return true;
                    }
                }

				return false;
			}
		}
		public  bool IsInIdle {
			get {
				return animation.IsPlaying(animInfo.Idle.name);
			}
		}

		public  bool IsInLevelEnd {
			get {
				return animation.IsPlaying(animInfo.LevelEnd.name);
			}
		}

		public  bool IsInLevelStart {
			get {
				return animation.IsPlaying(animInfo.LevelStart.name);
			}
		}

		public  bool IsTransforming {
			get {
				return (animInfo.FromBurt != null && animation.IsPlaying(animInfo.FromBurt.name)) ||
				       (animInfo.ToBurt != null && animation.IsPlaying(animInfo.ToBurt.name)) ||
				       (animInfo.FromBigBurt != null && animation.IsPlaying(animInfo.FromBigBurt.name)) ||
				       (animInfo.ToBigBurt != null && animation.IsPlaying(animInfo.ToBigBurt.name));
			}
		}

		public  bool IsInGroundSlam {
			get {
				return animInfo.GroundSlam != null && animation.IsPlaying(animInfo.GroundSlam.name);
			}
		}
		#endregion set/getas

		public  void TriggerBounce()           {
			Bouncing = true;
		}
		public  void ResetBounce()             {
			Bouncing = false;
		}
		public  void ResetJumpState()          {
			Jump = false;
			DoubleJump = false;
		}
		public void UpdateMovement(bool grounded, float velocity) {
			Grounded = grounded;

			if (grounded) {
				YVelocity = 0f;
				// Clearing both jump flags on landing lets the next DoubleJump request start
				// fresh.
				ResetJumpState();
			} else {
				YVelocity = velocity;
			}
		}
		public  void PerformSlam(int slamID = -1) {
			// The default of -1, or any out-of-range index, is replaced by a random one. For
			// example, 5 with three slam clips becomes 0, 1 or 2, because the int Random.Range
			// leaves out its upper bound.
			if (slamID < 0 || slamID >= animInfo.Slam.Count) {
				slamID = UnityEngine.Random.Range(0, animInfo.Slam.Count);
			}

			// Slam clips fade in only while a jump state is active, so a slam requested on the
			// ground is ignored.
			if (Jump && slamID >= 0) {
				CrossFade(animInfo.Slam[slamID].name, 0.1f);
			}
		}
		public  void PerformDoubleJump()       {
			DoubleJump = true;
		}
		public  void PerformJump()             {
			Jump = true;
			DoubleJump = false;
		}
		public  void PerformVerticalBounce()   {
			Jump = true;
			DoubleJump = false;
		}

		public  void PerformAttack(int attackID = -1)  {
			if (!IsAttacking) {
				// A negative id picks a random attack, and a non-negative id is used as given. The
				// outer check keeps a running attack from being restarted.
				if (attackID < 0) {
					attackID = UnityEngine.Random.Range(0, animInfo.Attack.Count);
				}

				Play(animInfo.Attack[attackID].name);
			}
		}
		public  void PerformIdle()             {
			if(!IsInIdle) {
				CrossFade(animInfo.Idle.name, 0.3f);
			}
		}
		public  void PerformTossIdle()         {
			// Unlike PerformIdle, this cross-fades even when Idle is already playing, which
			// restarts the fade.
			CrossFade(animInfo.Idle.name, 0.3f); 
		}
		public  void StopIdle()                {
			if (IsInIdle) {
				CrossFade(animInfo.Run.name, 0.3f);
			}
		}

		public  void ToGroundSlamPose() {
			if (!IsInGroundSlam && animInfo.GroundSlamPose != null) {
				CrossFade(animInfo.GroundSlamPose.name, 0.3f);
			}
		}
		public  void ToGroundSlam() {
			if(!IsInGroundSlam && animInfo.GroundSlam != null) {
				CrossFade(animInfo.GroundSlam.name, 0.3f);
			}
		}

		public  float ToBigBurt() {
			if(animInfo.ToBigBurt == null) {
				return 0;
			}

			// The To transforms fade in and return the clip length, so the caller can time the
			// swap. They return 0 when no clip is assigned.
			CrossFade(animInfo.ToBigBurt.name, 0.3f);
			return animInfo.ToBigBurt.length;
		}
		public  float FromBigBurt() {
			if(animInfo.FromBigBurt == null) {
				return 0;
			}

			// The From transforms play right away, and Sample applies the first pose in this frame
			// so the new model does not show a default pose first.
			Play(animInfo.FromBigBurt.name);
			animation.Sample();
			return animInfo.FromBigBurt.length;
		}

		public  float ToBurt() {
			if(animInfo.ToBurt == null) {
				return 0;
			}

			CrossFade(animInfo.ToBurt.name, 0.3f);
			return animInfo.ToBurt.length;
		}
		public  float FromBurt() {
			if(animInfo.FromBurt == null) {
				return 0;
			}

			Play(animInfo.FromBurt.name);
			animation.Sample();
			return animInfo.FromBurt.length;
		}

		public  void PerformButtSlam()         {
			if(animInfo.ButtSlam != null)
			{
				Play(animInfo.ButtSlam.name);
			}
		}
		public  void PerformLevelStart() {
			if(animInfo.LevelStart != null) {
				Play(animInfo.LevelStart.name);
			}
		}
		public  void PerformLevelEnd() {
			if(animInfo.LevelEnd != null) {
				Play(animInfo.LevelEnd.name);
			}
		}

		public  void PerformBigfootCheer(bool inAir = false) {
			if(inAir) {
				if(animInfo.BigfootCheerInAir != null) {
					Play(animInfo.BigfootCheerInAir.name);
				}
			} else {
				if(animInfo.BigfootCheer != null) {
					Play(animInfo.BigfootCheer.name);
				}
			}
		}
		public  void PerformCannonShoot() {
			if(animInfo.CannonShoot != null) {
				Play(animInfo.CannonShoot.name);
			}
		}

		private void CrossFade(string name, float time = 0.3f) {
			animation.CrossFade(name, time);
		}
		private void Play(string name) {
			animation.Play(name);
		}
		private void PlayQueued(string name) {
			animation.CrossFadeQueued(name);
		}
	}
