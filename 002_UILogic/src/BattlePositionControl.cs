/*
 * Finds the nine formation slot objects for each side under this object and stores them in a 2×9
 * grid, with row 0 for the left team and row 1 for the right. Start fills the grid by child name.
 * Later calls use it to remove a slot's first child or to decide whether a cell shows a model, and
 * the four corner cells of each 3×3 grid stay hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//敌我站位控制
public class BattlePositionControl : MonoBehaviour
{
    //改为使用九宫格方式布阵
    //每方3行
    private const int ROW_LINE = 3;
    /// <summary>
    /// Formatted with a 1-based slot number, so slot 0 becomes L01 and slot 8 becomes L09.
    /// </summary>
    private const string LEFT_TEAMNAME = "L0{0}";
    private const string RIGHT_TEAMNAME = "R0{0}";
    //九宫格的角色节点
    public GameObject[,] CharacterPointAy = new GameObject[2, 9];

    void Start ()
    {
        for (int i = 0; i < 9; i++)
        {
            InitCharacter(LEFT_TEAMNAME, i);
            InitCharacter(RIGHT_TEAMNAME, i);
        }

    }
  
    private void InitCharacter(string teamName,  int avalue)
    {
        string parentName = string.Format(teamName, avalue + 1);
        GameObject parentObj = GameObjectUtil.FindChildGameObjectByName(this.gameObject, parentName);
        int tempValue1 = avalue;

        // The right team goes to grid row 1, and any other team name goes to row 0.
        if (teamName == RIGHT_TEAMNAME)
        {            
            CharacterPointAy[1, tempValue1] = parentObj;
        }
        else
        {
            CharacterPointAy[0, tempValue1] = parentObj;
        }
    }

    #region 删除

    private void DeleteCharacter(byte camp, int id)
    {
        if (id < 0 || id >= 9)
            return;
        // Only the first child is destroyed, and an empty slot is left as it is.
        if (CharacterPointAy[camp, id].transform.childCount > 0)
            UnityEngine.Object.Destroy(
                CharacterPointAy[camp, id]
                    .transform.GetChild(0)
                    .gameObject);
    }

    #endregion


    private IEnumerator ShowModel(byte camp, int index, string modelName)
    {
        if (index < 0 || index >= 9)
            yield break;
        if (!IsNeedShowModel(index))
            yield break;
    }

    private bool IsNeedShowModel(int row, int line)
    {
        if (line == 1 || line == 3)
        {
            //隐藏前后排上下格挡（返回false）
            if (row != 2)
            {
                return false;
            }
        }

        return true;
    }

    private bool IsNeedShowModel(int index)
    {
        // For example, index 4 is the centre and shows, while index 6 is a corner and is hidden.
        int cell = index % 9;
        
        //前后排上下格挡
        if (cell == 0 || cell == 2 || cell == 6 || cell == 8)
            return false;
        
        return true;
    }
}
