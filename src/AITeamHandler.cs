/*
 * Drives a computer-controlled team by faking the touch input a human would give. It waits a short
 * random delay before starting to aim, then picks a target vector: a shot at the player team's
 * Bramka, a forward pass, a throw-in or corner pass, a goalkeeper clearance or a penalty shot. It
 * turns that vector into a touch start point behind the aiming player, and Update drifts that
 * point toward a jittered end point while aiming. shootStart then releases the shot once
 * aimingTime has passed. checkTime is shared by the start-delay and aim-duration timers, so
 * getAimDirection resets it when aiming begins.
 */
using UnityEngine;
using System.Collections.Generic;
public class AITeamHandler : TeamHandler {
	/// <summary>
	/// Timestamp shared by two timers: first the moment shouldStartAim began waiting, later the
	/// moment getAimDirection set up the aim, which shootStart measures from.
	/// </summary>
	protected float checkTime;
	protected bool checking;
	public float startAimTimeout = 0.2f;
	/// <summary>
	/// Delay used by shouldStartAim; getAimDirection re-rolls it to a value between startAimTimeout
	/// and twice that, for the next aim.
	/// </summary>
	protected float currentStartAimTimeout = 0.2f;
	public float randomnesFactor = 1.0f;
	public float timeRandomness = 1.0f;
	public float timeMin = 1.0f;
	/// <summary>
	/// Minimum z lead, in world units, that a teammate needs over the aiming player to be
	/// considered for a forward pass.
	/// </summary>
	protected float posDelta = 0.7f;
	protected Environment environment;
	protected Player prevPassed;
	protected Player nextPlayer;

	protected float aimingTime;
	protected Vector3 dirToAim;
	protected Vector3 touchStartPoint;
	protected Vector3 startTouchStart;
	protected Vector3 currentTouchStart;
	protected float passedTime;

	protected float angleSpeed = 1.0f;

	/// <summary>
	/// Distances for the shot-or-pass choice: at or beyond maxBramkaShoot the chance of shooting is
	/// 0, and at or within sureBramkaDist it is 1. maxPassShoot caps how far away a pass receiver
	/// can be.
	/// </summary>
	protected float maxBramkaShoot = 4f;
	protected float maxPassShoot = 6f;
	protected float sureBramkaDist = 1f;

	protected float otherPlayersDist = 3f;

	public void init(Environment env) {
		environment = env;
	}

	/// <summary>
	/// Returns true once, after currentStartAimTimeout seconds have passed since the first call
	/// made while not aiming; earlier calls only start the timer.
	/// </summary>
	public override bool shouldStartAim ()
	{ 
		if(!aiming) {
			if(!checking) {
				checkTime = Time.time;
				checking = true;
			}
			if(Time.time - checkTime > currentStartAimTimeout) {
				aiming = true;
				checking = false;
				return aiming;
			}
		}
		return false;
	}

	/// <summary>
	/// Fires when aimingTime seconds have passed since checkTime, which getAimDirection reset, and
	/// clears aiming so the cycle can restart through shouldStartAim.
	/// </summary>
	public override bool shootStart() {
		if(aiming) {
			if(Time.time - checkTime >= aimingTime) {
				aiming = false;
				return true;
			}

		}
		return false;
	}

	public override Vector3 getAimStart(Player aimingPlayer) {
		return currentTouchStart;
	}

	/// <summary>
	/// Chooses the target vector, then derives the simulated touch. minDist scales the target
	/// length down by touchPosDestFactor: a target of length 6 with factor 1.5 gives 6/2 = 3, so
	/// the touch starts 3 units behind the player along the aim line, shifted by a random point in
	/// the unit circle. The end point touchStartPoint is jittered by randomnesFactor, and
	/// angleSpeed makes Update reach it in aimingTime seconds. Returns the normalized direction.
	/// </summary>
	public override Vector3 getAimDirection(Player aimingPlayer,float touchPosDestFactor) {
		currentStartAimTimeout = Random.value*startAimTimeout + startAimTimeout;
		Vector3 result = !environment.isPenalty() ? getIntelligentDir(aimingPlayer) : getPenaltyDir(aimingPlayer);
		Debug.Log("Has aiming res: "+result+" "+Time.time);
		checkTime = Time.time;
		aimingTime = timeMin + Random.value*timeRandomness;

		float minDist = result.magnitude/(touchPosDestFactor + 0.5f);

		result.Normalize();
		dirToAim = result;
		touchStartPoint = aimingPlayer.transform.position - result*minDist;
		Vector2 val = Random.insideUnitCircle;
		currentTouchStart = new Vector3(touchStartPoint.x + val.x,0,touchStartPoint.z + val.y);
		startTouchStart = currentTouchStart;


		val = Random.insideUnitCircle*randomnesFactor;
		touchStartPoint += new Vector3(val.x,0,val.y);

		angleSpeed = 1f/aimingTime;
		passedTime = 0;
		return result;
	}

	/// <summary>
	/// Returns a target vector relative to the aiming player. The distance to the player team's
	/// Bramka is clamped to [sureBramkaDist, maxBramkaShoot]; with the default values, a distance
	/// of 2.5 gives (4-2.5)/3 = 0.5, so half the rolls shoot at once. Otherwise the branch depends
	/// on whether the player is a goalkeeper or is throwing out.
	/// </summary>
	protected Vector3 getIntelligentDir(Player aimingPlayer) {

		float dist;
		List<Player> players = myTeam.getPlayers();
		bool topSide = (myTeam.getSide() == TeamSide.TOP);
		Vector3 dir = topSide ? -Vector3.forward : Vector3.forward;
		
		float distToEnemyBramka = Vector3.Distance(aimingPlayer.transform.position,environment.getPlayerTeam().getBramka().transform.position);
		if(distToEnemyBramka > maxBramkaShoot) {
			distToEnemyBramka = maxBramkaShoot;
		}
		if(distToEnemyBramka < sureBramkaDist) {
			distToEnemyBramka = sureBramkaDist;
		}

		float bramkaChance = (maxBramkaShoot - distToEnemyBramka)/(maxBramkaShoot - sureBramkaDist);
		float rand = Random.value;

		if(rand <= bramkaChance) {
			return getBramkaDir(aimingPlayer,environment.getPlayerTeam().getBramka());
		}

		//If no other team members are found
		//toward enemy bramka
		List<Player> passToPlayers = new List<Player>();
		List<float> randomRanges = new List<float>();

		float totalRange = 0;

		if(!aimingPlayer.isGoalKeeper() && !aimingPlayer.isThrowingOut()) {

			// Collects the teammates that are not the aiming one, are not fouled, lead by more
			// than posDelta in the attacking direction (lower z for the top side, higher z for the
			// bottom side) and are within maxPassShoot. Each is weighted by its z lead.
			for(int i = 0; i < players.Count;i++) {
				if(players[i] != aimingPlayer && !players[i].isFouled()) {
					if(topSide) {
						if(players[i].transform.position.z < aimingPlayer.transform.position.z - posDelta) {
							
						}
						else {
							continue;
						}
					}
					else {
						if(players[i].transform.position.z > aimingPlayer.transform.position.z + posDelta) {
							
						}
						else {
							continue;
						}
					}
					
					dist = Vector3.Distance(players[i].transform.position,aimingPlayer.transform.position);
					if(dist <= maxPassShoot) {
						passToPlayers.Add(players[i]);

						//variable preference
						float randomRage = Mathf.Abs(aimingPlayer.transform.position.z - players[i].transform.position.z);
						randomRanges.Add(randomRage);
						totalRange += randomRage;
					}
				}
			}
			
			// Weighted random pick: with leads of 1 and 3 the cumulative thresholds are 0.25 and
			// 1.0, so a roll of 0.6 chooses the second teammate. prevPassed records the receiver.
			if(passToPlayers.Count > 0) {
				rand = Random.value;
				float count = 0;
				for(int i = 0; i < randomRanges.Count; i++) {
					count += randomRanges[i];
					if(rand < count/totalRange) {
						prevPassed = passToPlayers[i];
						dir = prevPassed.transform.position - aimingPlayer.transform.position;
						break;
					}
				}
			}
			else {
				bramkaChance = (maxBramkaShoot - distToEnemyBramka)/(maxBramkaShoot - sureBramkaDist);
				dir = getBramkaDir(aimingPlayer,environment.getPlayerTeam().getBramka());
				if(Random.value > bramkaChance) {
					float randDist = dir.magnitude + dir.magnitude*Random.value;
					dir.Normalize();
					dir *= randDist;
				}
				prevPassed = null;
			}
		}
		else if(aimingPlayer.isThrowingOut()) {
			Player pl = null;
			if(aimingPlayer.isMakingCorner()) {
				pl = getNearestExcept(players,aimingPlayer,environment.getPlayerTeam().getBramka().transform.position);
			}
			else {
				pl = getNearestExcept(players,aimingPlayer,aimingPlayer.transform.position);
			}
			dir = pl.transform.position - aimingPlayer.transform.position;
		}
		else {
			int random = 4 + (int)(Random.value*5);
			if(players[random] == aimingPlayer) {
				random--;
			}
			dir = players[random].transform.position - aimingPlayer.transform.position;
		}
		
		return dir;
	}

	/// <summary>
	/// Linear scan for the eligible player closest to pos. It starts from the last list entry, so
	/// that entry is returned when every player is excluded.
	/// </summary>
	protected Player getNearestExcept(List<Player> pl,Player exceptPl,Vector3 pos) {
		float min = float.PositiveInfinity;
		Player res = pl[pl.Count-1];
		float dist;
		for(int i = 0; i < pl.Count;i++) {
			if(pl[i] != exceptPl && !pl[i].isFouled()) {
				dist = Vector3.Distance(pl[i].transform.position,pos);
				if(dist < min) {
					res = pl[i];
					min = dist;
				}
			}
		}
		return res;
	}
	
	/// <summary>
	/// In penalty mode the target is the top Bramka from the environment.
	/// </summary>
	protected Vector3 getPenaltyDir(Player aimingPlayer) {
		return getBramkaDir(aimingPlayer,environment.getTopBramka());
	}

	protected Vector3 getBramkaDir(Player aimingPlayer,Bramka br) {
		return br.getInnerPosition(aimingPlayer,environment.getPlayerTeam().getGoalKeeper()) - aimingPlayer.transform.position;
	}

	public override void reset() {
		aiming = false;
		checking = false;
	}

	/// <summary>
	/// Loads timing from the team's AiTeamStats. Aim timeout, time randomness and minimum aim time
	/// are multiplied by minDifficultyFactor, while the randomness factor is taken as is.
	/// </summary>
	public override void initFromTeam(Team t,float minDifficultyFactor,float maxDifficultyFator) {
		AiTeamStats stats = t.getCurrentStats() as AiTeamStats;

		startAimTimeout = stats.getAimTimeout()* minDifficultyFactor;
		randomnesFactor = stats.getRandomnessFactor();
		timeRandomness = stats.getTimeRandomness()* minDifficultyFactor;
		timeMin = stats.getTimeMin()* minDifficultyFactor;
	}

	/// <summary>
	/// While aiming, advances passedTime by deltaTime/aimingTime, so currentTouchStart moves
	/// linearly from startTouchStart to touchStartPoint and stops once passedTime reaches 1.
	/// </summary>
	void Update() {
		if(aiming) {
			if(passedTime < 1) {
				passedTime += Time.deltaTime*angleSpeed;
				currentTouchStart = Vector3.Lerp(startTouchStart,touchStartPoint,passedTime);
			}

		}
	}
	
}
