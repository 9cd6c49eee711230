using System;
using UnityEngine;

//Enum Start
public enum Heuristic
{
    /// <summary>
    /// 曼哈顿距離
    /// 四方格中，网格的移动方式都只保留上下左右四个方向
    /// </summary>
	Manhattan,
    /// <summary>
    /// 曼哈顿距离变种
    ///八方格中，由于可以走斜线，从网格 A 到 B 的最短移动距离，就不能简单的将中间方格的数量相加了。
    ///我们需要考虑曼哈顿距离的变种 - 八方格中对角线距离
    /// </summary>
	DiagonalManhattan,
    /// <summary>
    /// 歐幾里德距離
    /// </summary>
	Euclidean,
    /// <summary>
    /// 不使用启发式
    /// </summary>
	None,
};
//Enum End
