/*
 * Inspector-set data: a list of teams, a name defaulting to EUROPE, and a count defaulting to 16.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContinentTeams : MonoBehaviour
{
    public List<Team> teams;
    public string continentName = "EUROPE";
    public int teamsForCup = 16;

}
