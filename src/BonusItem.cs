using UnityEngine;
using System;

// класс, описывающий сектор рулетки
// поддерживает интерфейс сравнения IComparable для сортировки списка BonusItem при вращении рулетки 
// (секторы сортируются по вероятности)

[Serializable]
public class BonusItem : System.IComparable
{
    public int ID;
    /// <summary>
    /// Range only limits the Inspector slider. Values set from code are not clamped.
    /// </summary>
    [Range(0,100)]
    public float ProbabilityPercent;
    public float Angle;

    // интерфейс IComparable
    public Int32 CompareTo(System.Object obj)
    {
        // obj must be a non-null BonusItem, otherwise the cast throws.
        return this.Percent.CompareTo(((BonusItem)obj).Percent);
    }
    
    // вероятность в процентах, переводим в диапазон 0-1
    public float Percent { get { return this.ProbabilityPercent / 100; } }
}
