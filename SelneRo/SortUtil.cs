/*
 * Orders and filters item models by color, ID and grade. The PropAttributeModel sorts are exchange
 * sorts that reorder the given list in place, put higher values first and return that same list.
 * SortByMultiAttribute chains them by grouping on color, then on ID, then calling SortByGrade on
 * each group. The PropBaseModel helpers split items into the five color buckets, sort or filter
 * color arrays, and collect UIDs.
 */
using System;
using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Util;

public class SortUtil
{
    private SortUtil()
    {
    }

    /// <summary>
    /// Direction flag read by SortPropsByColor and SortPropColors; DESC puts the highest color
    /// first.
    /// </summary>
    public enum SortEnum
    {
        DESC,
        ASC
    }

    /// <summary>
    /// Sorts by color, highest first, in place: for each slot i, any later element with a higher
    /// color is exchanged into slot i. For colors [1,3,2], pass 0 swaps in 3 to give [3,1,2], and
    /// pass 1 moves 2 forward to give [3,2,1]. Equal colors never swap, yet items of equal color
    /// can still change their relative order.
    /// </summary>
    public static List<PropAttributeModel> SortByColor(List<PropAttributeModel> modelList)
    {
        int count = modelList.Count;
        for (int i = 0; i < count - 1; i++)
        {
            PropAttributeModel info = modelList[i];
            for (int j = i; j < count; j++)
            {
                PropAttributeModel info2 = modelList[j];
                if (info.color < info2.color)
                {
                    PropAttributeModel info3 = new PropAttributeModel();
                    info3 = info.Clone() as PropAttributeModel;
                    info = info2.Clone() as PropAttributeModel;
                    info2 = info3.Clone() as PropAttributeModel;
                    // The slots are filled from the Clone results, and info now holds slot i's new
                    // occupant, so later j values are compared against it.
                    modelList[i] = info;
                    modelList[j] = info2;
                }
            }
        }
        return modelList;
    }

    /// <summary>
    /// The same exchange sort as SortByColor, keyed on ID, which leaves the list in descending ID
    /// order.
    /// </summary>
    public static List<PropAttributeModel> SortByID(List<PropAttributeModel> modelList)
    {
        int count = modelList.Count;
        for (int i = 0; i < count - 1; i++)
        {
            PropAttributeModel info = modelList[i];
            for (int j = i; j < count; j++)
            {
                PropAttributeModel info2 = modelList[j];
                if (info.ID < info2.ID)
                {
                    PropAttributeModel info3 =
                        new PropAttributeModel();
                    info3 = info.Clone() as PropAttributeModel;
                    info = info2.Clone() as PropAttributeModel;
                    info2 = info3.Clone() as PropAttributeModel;
                    modelList[i] = info;
                    modelList[j] = info2;
                }
            }
        }
        return modelList;
    }

    /// <summary>
    /// A descending exchange sort on attribute.grade that reads modelList[i] afresh on each
    /// comparison instead of caching it. SortByMultiAttribute calls it once for each group of items
    /// that share a color and an ID.
    /// </summary>
    public static List<PropAttributeModel> SortByGrade(List<PropAttributeModel> modelList)
    {
        int len = modelList.Count;
        for (int i = 0; i < len - 1; i++)
        {
            for (int j = i; j < len; j++)
            {
                if (modelList[i].attribute.grade < modelList[j].attribute.grade)
                {
                    PropAttributeModel info = modelList[i].Clone() as PropAttributeModel;
                    modelList[i] = modelList[j].Clone() as PropAttributeModel;
                    modelList[j] = info.Clone() as PropAttributeModel;
                }
            }
        }
        return modelList;
    }

    /// <summary>
    /// Copies the array, orders the copy by ascending ID, then splits it into color buckets.
    /// Because the buckets are filled in ID order, items keep ascending ID within each color in
    /// either direction. A null array makes the List constructor throw.
    /// </summary>
    public static List<PropBaseModel> SortPropsByColor(PropBaseModel[] list, SortEnum sortBy)
    {
        List<PropBaseModel> info = new List<PropBaseModel>(list);
        info.Sort((PropBaseModel p1, PropBaseModel p2) => p1.ID.CompareTo(p2.ID));
        List<PropBaseModel> list3 = new List<PropBaseModel>();
        List<PropBaseModel> list4 = new List<PropBaseModel>();
        List<PropBaseModel> list5 = new List<PropBaseModel>();
        List<PropBaseModel> list6 = new List<PropBaseModel>();
        List<PropBaseModel> list7 = new List<PropBaseModel>();
        List<PropBaseModel> list8 = new List<PropBaseModel>();
        int count = info.Count;
        for (int i = 0; i < count; i++)
        {
            // Items whose color is none of these five are left out of the result.
            if (info[i].color == PropColorType.WHITE)
            {
                list3.Add(info[i]);
            }
            else if (info[i].color == PropColorType.GREEN)
            {
                list4.Add(info[i]);
            }
            else if (info[i].color == PropColorType.BLUE)
            {
                list5.Add(info[i]);
            }
            else if (info[i].color == PropColorType.PURPLE)
            {
                list6.Add(info[i]);
            }
            else if (info[i].color == PropColorType.ORANGE)
            {
                list7.Add(info[i]);
            }
        }
        // ASC joins white, green, blue, purple and orange in that order, and DESC joins them in
        // reverse; any other sortBy value returns the empty list8.
        if (sortBy == SortEnum.ASC)
        {
            list8.AddRange(list3);
            list8.AddRange(list4);
            list8.AddRange(list5);
            list8.AddRange(list6);
            list8.AddRange(list7);
            return list8;
        }
        if (sortBy == SortEnum.DESC)
        {
            list8.AddRange(list7);
            list8.AddRange(list6);
            list8.AddRange(list5);
            list8.AddRange(list4);
            list8.AddRange(list3);
            return list8;
        }
        return list8;
    }

    /// <summary>
    /// A bubble sort on the enum values that reorders the caller's array in place and returns that
    /// same array. Each pass walks from the end toward i and moves the largest (DESC) or smallest
    /// (ASC) remaining color into slot i. With DESC, [1,3,2] becomes [3,2,1].
    /// </summary>
    public static PropColorType[] SortPropColors(PropColorType[] colors, SortEnum sortBy)
    {
        if (sortBy == SortEnum.DESC)
        {
            for (int i = 0; i < colors.Length; i++)
            {
                for (int j = colors.Length - 1; j > i; j--)
                {
                    if (colors[j] > colors[j - 1])
                    {
                        PropColorType type = colors[j];
                        colors[j] = colors[j - 1];
                        colors[j - 1] = type;
                    }
                }
            }
            return colors;
        }
        if (sortBy == SortEnum.ASC)
        {
            for (int i = 0; i < colors.Length; i++)
            {
                for (int j = colors.Length - 1; j > i; j--)
                {
                    if (colors[j] < colors[j - 1])
                    {
                        PropColorType type = colors[j];
                        colors[j] = colors[j - 1];
                        colors[j - 1] = type;
                    }
                }
            }
            return colors;
        }
        return colors;
    }

    /// <summary>
    /// Keeps the items whose color ListUtil.HasElement finds in colors, in their original order;
    /// infos itself is only read.
    /// </summary>
    public static List<PropBaseModel> GetPropsByColors(List<PropBaseModel> infos, PropColorType[] colors)
    {
        List<PropColorType> list = new List<PropColorType>();
        List<PropBaseModel> list2 = new List<PropBaseModel>();
        list.AddRange(colors);
        for (int i = 0; i < infos.Count; i++)
        {
            if (ListUtil.HasElement(list, infos[i].color))
            {
                list2.Add(infos[i]);
            }
        }
        return list2;
    }

    /// <summary>
    /// Returns null rather than an empty list when the array is null or empty, so callers must
    /// check for null.
    /// </summary>
    public static List<string> GetUIDsOfProps(PropBaseModel[] array)
    {
        if ((array == null) || (array.Length <= 0))
        {
            return null;
        }
        List<string> list = new List<string>();
        for (int i = 0; i < array.Length; i++)
        {
            list.Add(array[i].UID);
        }
        return list;
    }

    /// <summary>
    /// Builds a new list ordered by color, then ID, then grade, each highest first, and modelList
    /// keeps its order. For a color-2 item with ID 5, a color-2 item with ID 7 and a color-1 item,
    /// the result is ID 7, then ID 5, then the color-1 item. An empty input gives an empty list.
    /// </summary>
    public static List<PropAttributeModel> SortByMultiAttribute(
        List<PropAttributeModel> modelList)
    {
        List<PropAttributeModel> list =
            new List<PropAttributeModel>();
        List<PropColorType> list2 = new List<PropColorType>();
        using (List<PropAttributeModel>.Enumerator enumerator = modelList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                PropAttributeModel current = enumerator.Current;
                if (!list2.Contains(current.color))
                {
                    list2.Add(current.color);
                }
            }
        }
        int count = list2.Count;
        // The distinct colors, collected in first-seen order, are sorted highest first with the
        // same exchange sort as SortByColor.
        for (int i = 0; i < (count - 1); i++)
        {
            for (int j = i; j < count; j++)
            {
                if (list2[i] < list2[j])
                {
                    PropColorType type = list2[i];
                    list2[i] = list2[j];
                    list2[j] = type;
                }
            }
        }
        foreach (PropColorType type2 in list2)
        {
            List<PropAttributeModel> list4 =
                new List<PropAttributeModel>();
            // Every model falls into exactly one color group, because list2 holds each color that
            // occurs in modelList.
            using (List<PropAttributeModel>.Enumerator enumerator2 = modelList.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    PropAttributeModel info = enumerator2.Current;
                    if (info.color == type2)
                    {
                        list4.Add(info);
                    }
                }
            }
            List<long> list5 = new List<long>();
            using (List<PropAttributeModel>.Enumerator enumerator3 = list4.GetEnumerator())
            {
                while (enumerator3.MoveNext())
                {
                    PropAttributeModel model5 = enumerator3.Current;
                    if (!list5.Contains(model5.ID))
                    {
                        list5.Add(model5.ID);
                    }
                }
            }
            int num3 = list5.Count;
            // The distinct IDs within this color are sorted highest first in the same way.
            for (int j = 0; j < (num3 - 1); j++)
            {
                for (int k = j; k < num3; k++)
                {
                    if (list5[j] < list5[k])
                    {
                        long num5 = list5[j];
                        list5[j] = list5[k];
                        list5[k] = num5;
                    }
                }
            }
            foreach (long num6 in list5)
            {
                List<PropAttributeModel> list6 =
                    new List<PropAttributeModel>();
                using (List<PropAttributeModel>.Enumerator enumerator4 = list4.GetEnumerator())
                {
                    while (enumerator4.MoveNext())
                    {
                        PropAttributeModel model6 = enumerator4.Current;
                        if (model6.ID == num6)
                        {
                            list6.Add(model6);
                        }
                    }
                }
                // SortByGrade reorders list6, which is a new list, so modelList stays as it was;
                // each grade-sorted group is appended in the color and ID order of the loops
                // above.
                List<PropAttributeModel> list7 = SortByGrade(list6);
                list.AddRange(list7);
            }
        }
        return list;
    }
}
