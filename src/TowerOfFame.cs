/*
 * Builds one TowerCell per team, each placed at the previous cell's nextLocation, and tracks which
 * match is current. passedForMedal holds the match indices that award a medal and also bounds the
 * cell type ranges.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerOfFame : MonoBehaviour {
    public GameObject cellPrefab;
    protected List<TowerCell> cells;
    public Transform firstCellPosition;
    protected int currentMatchIndex;
    public GameObject[] medalPrefabs;
    protected int medalIndex;

    protected int nextMedalMatches = 3;
    protected int nextMedalIndex = 3;
    protected int[] passedForMedal = {3,7,12,18,25};

    public void init(List<Team> teams){
        var firstPos = firstCellPosition.position;
        clearCells();
        cells = new List<TowerCell>();
        nextMedalMatches = 3;
        nextMedalIndex = 3;
        medalIndex = 0;
        for(int i = 0;i < teams.Count;i++){
            var cell = Instantiate(cellPrefab);
            cell.transform.position = firstPos;
            cell.transform.parent = transform;
            var towerCell = cell.GetComponent<TowerCell>();
            GameObject medalPrefab = getMedalPrefab(i);
            CellType type = getCellType(i);
            towerCell.init(teams[i],type,medalPrefab);
            cells.Add(towerCell);
            firstPos = towerCell.nextLocation.position;
        }
    }

    public void updateCurrentResult(int shotGoals,int lostGoals){
        cells[currentMatchIndex].setResult(shotGoals,lostGoals);
    }

    public int getCurrentMatchIndex(){
        return currentMatchIndex;
    }

    public void setCurrentIndex(int ind){
        currentMatchIndex = ind;
    }

    public bool hasMoreMatches(){
        return currentMatchIndex < cells.Count - 1;
    }

    public int checkMedalAchieved(){
        for(int i = 0;i < passedForMedal.Length;i++){
            // Returns the position in passedForMedal whose value equals the current index, so
            // index 7 gives 1, or -1 when none match.
            if(currentMatchIndex == passedForMedal[i])
                return i;
        }
        return -1;
    }

    public TowerCell getCurrentMatchCell(){
        return cells[currentMatchIndex];
    }

    protected CellType getCellType(int index){
        for(int i = 0;i < 3;i++)
            if(index < passedForMedal[i]){
                return (CellType)i;
            }
        return CellType.GOLDEN;
    }

    protected GameObject getMedalPrefab(int index){
        // Medals go on cells whose index+1 equals nextMedalIndex, and the gap grows by one each
        // time. That puts them on cells 2, 6, 11, 17 and 24 while medal prefabs last.
        if(index + 1 == nextMedalIndex && medalIndex < medalPrefabs.Length){
            nextMedalMatches++;
            nextMedalIndex += nextMedalMatches;
            medalIndex++;
            return medalPrefabs[medalIndex - 1];
        }
        return null;
    }

    protected void clearCells(){
        currentMatchIndex = 0;
        if(cells != null){
            for(int i = 0;i < cells.Count;i++)
                Destroy(cells[i].gameObject);
            cells.Clear();
        }
    }
}
