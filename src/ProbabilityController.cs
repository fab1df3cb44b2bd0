using UnityEngine;
using System;

// класс для расчета случайного сектора рулетки
// т.к. сектора рулетки имеют различные вероятности выпадения, то необходимо произвести расчет случайного числа по заданному распределению
// или проще говоря - смоделировать колесо рулетки с неравными секторами
// есть алгоритм: бросаем шарик на колесо, смотрим, на какой сектор он попал - таков результат.

public class ProbabilityController
{

    // бросаем шарик :)
    public static int ChoiceRandom(BonusItem[] items)
    {
        // сортируем сектора рулетки (на месте - по вероятности в сторону уменьшения)
        Array.Sort(items, (x, y) => -1 * x.CompareTo(y));

        // переводим вероятности в отдельный массив
        float[] values = new float[items.Length];
        // The returned index refers to items as sorted in place. Read the chosen item from this
        // array after the call, not from a copy made before it.
        for (int i = 0; i < items.Length; i++)
        {
            values[i] = items[i].Percent;
        }

        // получаем результат
        int result = ProbabilityController.GetRandom(values);

        return result;
    }


    /// <summary>
    /// Weights must sum to at most 1, or this throws. The draw spans 0 to total, which normalises
    /// them: weights 0.2 and 0.3 win 40% and 60%. An empty array returns -1.
    /// </summary>
    public static int GetRandom(float[] probability)
    {
        // получаем общую вероятность. Не должна превышать 100%, иначе - Exception 
        float total = 0.0f;
        for (int i = 0; i < probability.Length; i++)
        {
            total += probability[i];
        }

        // Вероятность больше фиксированной? Отказать! (хотя можно нормализовать)
        if (total > 1.0f)
        {
            throw new System.Exception("Overall probability is greater than 1");
        }

        // выбираем случайное число
        float rndValue = UnityEngine.Random.value * total;

        for (int i = 0; i < probability.Length; i++)
        {
            // если случайное число меньше очередной вероятности - результат найден!
            if (rndValue <= probability[i]) return i;

            // иначе отнимаем 
            rndValue -= probability[i];

        }
        // при округлениях сюда попадаем
        return probability.Length - 1;
    }
}
