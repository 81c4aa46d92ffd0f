/*
 * Decides when and which boss prefabs are network-spawned, choosing by the loaded level name and
 * by random rolls. Start runs as a coroutine on the server or a dev build and spawns the level's
 * opening boss. gameStarted is a cooldown timer that sets showButton. The remoteSpawn methods
 * check that flag, spawn, clear it and restart the timer, so a manual spawn is allowed once per
 * cooldown. The remoteSpawns flag lets spawnBoss tell a remote request from an automatic one.
 * Every spawn goes through Network.Instantiate in group 1 at the first, second or, for one case,
 * third spawn point.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class NetworkSpawnBosses : MonoBehaviour
{
	/// <summary>
	/// Boss prefabs passed to Network.Instantiate; which spawn point each one uses is fixed inside
	/// the spawn methods, not by the prefab.
	/// </summary>
	public Transform tankS;
	
	public Transform tankN;
	
	public Transform tankB;
	
	public Transform trexS;
	
	public Transform trexN;
	
	public Transform trexB;
	
	public Transform trexM;
	
	public Transform spinoN;
	
	public Transform spinoB;
	
	public Transform triN;
	
	public Transform carnoN;
	
	public Transform anklyN;
	
	public Transform suffererN;
	
	/// <summary>
	/// The first and second points are used by every spawn method and must be assigned; the third
	/// is optional and is only checked by remoteSpawnTrexMecha.
	/// </summary>
	public Transform firstSpawnPoint;
	
	public Transform secondSpawnPoint;
	
	public Transform thirdSpawnPoint;
	
	/// <summary>
	/// Becomes true when a gameStarted timer ends, or in Start on a dev server, and is cleared by
	/// each remote spawn.
	/// </summary>
	public bool showButton;
	
	/// <summary>
	/// Set by remoteSpawn and cleared at the end of spawnBoss, so it is only meant to be true
	/// during a remote-triggered spawnBoss call.
	/// </summary>
	public bool remoteSpawns;
	
	/// <summary>
	/// Holds the last roll from chance, in the range 0 to 3.
	/// </summary>
	public int randomChance;
	
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so the waits below delay the opening spawn
	/// without blocking the frame.
	/// </summary>
	public virtual IEnumerator Start ()
	{
		// Plain clients do nothing here; only the server or a dev build starts the cooldown timer.
		if (Network.isServer || staticV.isDev)
		{
			StartCoroutine(gameStarted());
			yield return new WaitForSeconds(1f);
			// A dev build that is also the server gets the button at once and an automatic
			// spawnBoss 180 seconds later.
			if (staticV.isDev && Network.isServer)
			{
				showButton = true;
				StartCoroutine(autoSpawnBoss());
			}
			// A dev build running as a client stops here, so only the server creates the level's
			// opening boss.
			if (!Network.isServer)
			{
				yield break;
			}
			// Levels with a fixed boss spawn it every time; every other level falls through to
			// chance, which may spawn nothing.
			if (Application.loadedLevelName == "Boss Arena")
			{
				spawnAny();
			}
			else
			{
				if (Application.loadedLevelName == "Snow where to Hide")
				{
					spawnTri();
				}
				else
				{
					if (Application.loadedLevelName == "Lava Pit")
					{
						spawnCarnoAnkly();
					}
					else
					{
						if (Application.loadedLevelName == "T-Rex City")
						{
							spawnTrex();
						}
						else
						{
							if (Application.loadedLevelName == "Spino Storm")
							{
								spawnSpino();
							}
							else
							{
								if (Application.loadedLevelName == "Spaced Out")
								{
									spawnSufferer();
								}
								else
								{
									chance();
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The flag is set before the checks, so spawnBoss sees it. If no branch below runs, it stays
	/// set until the next spawnBoss call.
	/// </summary>
	public virtual void remoteSpawn ()
	{
		remoteSpawns = true;
		if (showButton && staticV.isDev)
		{
			showButton = false;
			StartCoroutine(gameStarted());
			spawnAny();
		}
		else
		{
			// Non-dev players below rank 666 get the level's own boss pool through spawnBoss, but
			// never on the Chill out Spa level.
			if (showButton && Application.loadedLevelName != "Chill out Spa" && !staticV.isDev && staticV.rank < 666)
			{
				showButton = false;
				StartCoroutine(gameStarted());
				spawnBoss();
			}
			else
			{
				// Non-dev players at rank 666 or above get the full random pool on any level,
				// including Chill out Spa.
				if (showButton && staticV.rank >= 666 && !staticV.isDev)
				{
					showButton = false;
					StartCoroutine(gameStarted());
					spawnAny();
				}
			}
		}
	}
	
	/// <summary>
	/// Cooldown before the next manual spawn: 1 second in a dev build, 30 seconds otherwise.
	/// </summary>
	public virtual IEnumerator gameStarted ()
	{
		if (staticV.isDev)
		{
			yield return new WaitForSeconds(1f);
			showButton = true;
		}
		else
		{
			if (Application.loadedLevelName == "Chill out Spa" && staticV.rank >= 666)
			{
				yield return new WaitForSeconds(30f);
				showButton = true;
			}
			else
			{
				// On Chill out Spa below rank 666, neither branch runs and showButton stays false.
				if (Application.loadedLevelName != "Chill out Spa")
				{
					yield return new WaitForSeconds(30f);
					showButton = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Runs only for a dev server, started from Start; it fires once and does not repeat.
	/// </summary>
	public virtual IEnumerator autoSpawnBoss ()
	{
		yield return new WaitForSeconds(180f);
		spawnBoss();
	}
	
	/// <summary>
	/// Range(0, 4) yields 0 to 3. Rolls 0 or 1 spawn on the five listed levels, a 1-in-2 chance. On
	/// Chill out Spa only roll 1 counts, a 1-in-4 chance.
	/// </summary>
	public virtual void chance ()
	{
		randomChance = UnityEngine.Random.Range(0, 4);
		if (randomChance == 0 || randomChance == 1)
		{
			if (Application.loadedLevelName == "Aftiki Beach" || Application.loadedLevelName == "Bone Yard" || Application.loadedLevelName == "Year 2032" || Application.loadedLevelName == "Sandy Castle" || Application.loadedLevelName == "Hunters Den")
			{
				spawnAny();
			}
			else
			{
				if (randomChance == 1 && Application.loadedLevelName == "Chill out Spa")
				{
					spawnAny();
				}
			}
		}
	}
	
	/// <summary>
	/// Maps the level to its boss pool; levels not listed here spawn nothing.
	/// </summary>
	public virtual void spawnBoss ()
	{
		if (Application.loadedLevelName == "Aftiki Beach" || Application.loadedLevelName == "Hunters Den")
		{
			spawnTanks();
		}
		else
		{
			if (Application.loadedLevelName == "Boss Arena" || Application.loadedLevelName == "Bone Yard" || Application.loadedLevelName == "Year 2032" || Application.loadedLevelName == "Sandy Castle")
			{
				spawnAny();
			}
			else
			{
				if (Application.loadedLevelName == "Lava Pit")
				{
					spawnCarnoAnkly();
				}
				else
				{
					// On the snow level a remote request gets the full pool, while an automatic
					// call always spawns the single Tri.
					if (Application.loadedLevelName == "Snow where to Hide")
					{
						if (remoteSpawns)
						{
							spawnAny();
						}
						else
						{
							spawnTri();
						}
					}
					else
					{
						if (Application.loadedLevelName == "T-Rex City")
						{
							spawnTrex();
						}
						else
						{
							if (Application.loadedLevelName == "Spino Storm")
							{
								spawnSpino();
							}
							else
							{
								if (Application.loadedLevelName == "Spaced Out")
								{
									spawnSufferer();
								}
							}
						}
					}
				}
			}
		}
		// Clears the remote flag after any branch, including levels that spawned nothing.
		remoteSpawns = false;
	}
	
	/// <summary>
	/// Range(1, 21) yields 1 to 20, and every roll spawns something. Two-roll entries are twice as
	/// likely, at 10% each, as one-roll entries at 5% each. For example, roll 6 or 7 creates trexN
	/// at the second point, while roll 19 alone creates trexB.
	/// </summary>
	public virtual void spawnAny ()
	{
		int roll = UnityEngine.Random.Range(1, 21);
		if (roll == 1)
		{
			Network.Instantiate(tankS, secondSpawnPoint.transform.position, secondSpawnPoint.transform.rotation, 1);
		}
		else
		{
			if (roll == 2 || roll == 3)
			{
				Network.Instantiate(tankN, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
			}
			else
			{
				if (roll == 4)
				{
					Network.Instantiate(tankB, secondSpawnPoint.transform.position, secondSpawnPoint.transform.rotation, 1);
				}
				else
				{
					if (roll == 5)
					{
						Network.Instantiate(trexS, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
					}
					else
					{
						if (roll == 19)
						{
							Network.Instantiate(trexB, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
						}
						else
						{
							if (roll == 20)
							{
								Network.Instantiate(trexM, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
							}
							else
							{
								if (roll == 6 || roll == 7)
								{
									Network.Instantiate(trexN, secondSpawnPoint.transform.position, secondSpawnPoint.transform.rotation, 1);
								}
								else
								{
									if (roll == 8)
									{
										Network.Instantiate(spinoB, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
									}
									else
									{
										if (roll == 9 || roll == 10)
										{
											Network.Instantiate(spinoN, secondSpawnPoint.transform.position, secondSpawnPoint.transform.rotation, 1);
										}
										else
										{
											if (roll == 11 || roll == 12)
											{
												Network.Instantiate(triN, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
											}
											else
											{
												if (roll == 13 || roll == 14)
												{
													Network.Instantiate(carnoN, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
												}
												else
												{
													if (roll == 15 || roll == 16)
													{
														Network.Instantiate(anklyN, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
													}
													else
													{
														// Rolls 17 and 18 create two suffererN bosses at
														// once, one at each point.
														if (roll == 17 || roll == 18)
														{
															Network.Instantiate(suffererN, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
															Network.Instantiate(suffererN, secondSpawnPoint.transform.position, secondSpawnPoint.transform.rotation, 1);
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rolls 1 to 4: tankS 25%, tankN 50%, tankB 25%. The rolls never overlap, so exactly one tank
	/// spawns.
	/// </summary>
	public virtual void spawnTanks ()
	{
		int roll = UnityEngine.Random.Range(1, 5);
		if (roll == 1)
		{
			Network.Instantiate(tankS, secondSpawnPoint.transform.position, secondSpawnPoint.transform.rotation, 1);
		}
		if (roll == 2 || roll == 3)
		{
			Network.Instantiate(tankN, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
		}
		if (roll == 4)
		{
			Network.Instantiate(tankB, secondSpawnPoint.transform.position, secondSpawnPoint.transform.rotation, 1);
		}
	}
	
	/// <summary>
	/// Rolls 1 to 5: trexN on 2 or 3 (40%), and trexS, trexB or trexM on 1, 4 or 5 (20% each).
	/// </summary>
	public virtual void spawnTrex ()
	{
		int roll = UnityEngine.Random.Range(1, 6);
		if (roll == 1)
		{
			Network.Instantiate(trexS, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
		}
		else
		{
			if (roll == 4)
			{
				Network.Instantiate(trexB, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
			}
			else
			{
				if (roll == 5)
				{
					Network.Instantiate(trexM, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
				}
				else
				{
					if (roll == 2 || roll == 3)
					{
						Network.Instantiate(trexN, secondSpawnPoint.transform.position, secondSpawnPoint.transform.rotation, 1);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Does not check showButton, but clears it and restarts the cooldown. The position comes from
	/// the third point when it is assigned, otherwise from the second. In both cases the rotation
	/// comes from the first point.
	/// </summary>
	public virtual void remoteSpawnTrexMecha ()
	{
		if (thirdSpawnPoint)
		{
			Network.Instantiate(trexM, thirdSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
			showButton = false;
			StartCoroutine(gameStarted());
		}
		else
		{
			Network.Instantiate(trexM, secondSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
			showButton = false;
			StartCoroutine(gameStarted());
		}
	}
	
	/// <summary>
	/// Rolls 1 to 3: spinoB one time in three, spinoN two times in three. spinoN takes its position
	/// from the second point and its rotation from the first.
	/// </summary>
	public virtual void spawnSpino ()
	{
		int roll = UnityEngine.Random.Range(1, 4);
		if (roll == 1)
		{
			Network.Instantiate(spinoB, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
		}
		if (roll == 2 || roll == 3)
		{
			Network.Instantiate(spinoN, secondSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
		}
	}
	
	public virtual void spawnTri ()
	{
		Network.Instantiate(triN, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
	}
	
	/// <summary>
	/// Always spawns a pair, one boss at each point.
	/// </summary>
	public virtual void spawnCarnoAnkly ()
	{
		Network.Instantiate(carnoN, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
		Network.Instantiate(anklyN, secondSpawnPoint.transform.position, secondSpawnPoint.transform.rotation, 1);
	}
	
	public virtual void spawnSufferer ()
	{
		Network.Instantiate(suffererN, firstSpawnPoint.transform.position, firstSpawnPoint.transform.rotation, 1);
		Network.Instantiate(suffererN, secondSpawnPoint.transform.position, secondSpawnPoint.transform.rotation, 1);
	}
}
