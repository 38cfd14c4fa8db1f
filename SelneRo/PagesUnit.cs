/*
 * Splits a list of records into pages of a fixed size and hands them out one page at a time.
 * UpdateAllProps must run first: it copies the list, resets to page 1 and computes the page count.
 * GetPropsByPage serves a page and records it as current, and the Next, Pre and Current methods
 * step that shared number before calling it. After Clear every page request returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core;

[System.Serializable]
public class PagesUnit : GameUnit
{
    [SerializeField]
    private int _maxPage;
    [SerializeField]
    private int _currentPage;
    [SerializeField]
    private int _totalCount;
    public List<ZDataBase> _propList;
	public int countPerPage = 12;

    public PagesUnit()
    {
        _propList = new List<ZDataBase>();
    }

    public int maxPage
    {
        get
        {
            return _maxPage;
        }
    }

    public int currentPage
    {
        get
        {
            return _currentPage;
        }
    }

    public int totalCount
    {
        get
        {
            return _totalCount;
        }
    }

    public void UpdateAllProps(ZDataBase[] list, int num)
    {
        countPerPage = num;
        _propList.Clear();
        _propList.AddRange(list);
        _totalCount = _propList.Count;
        _currentPage = 1;
        // A size below 1 falls back to 12 before the division below, so it never divides by zero.
        if (countPerPage < 1) {
            countPerPage = 12;
        }
        // The page count rounds up: 24 items at 12 per page give 2 pages, 25 give 3. An empty list
        // still gets one page, which comes back as an empty array.
        if (_totalCount % countPerPage == 0 && _totalCount > 0) {
            _maxPage = _totalCount / countPerPage;
        } else {
            _maxPage = _totalCount / countPerPage + 1;
        }
    }

    public ZDataBase[] GetPropsByPage(int page)
    {
        if (page < 1 || page > _maxPage)
        {
            return null;
        }
        List<ZDataBase> collections = new List<ZDataBase>();
        _currentPage = page;
        // A list that fits on one page is returned whole for any valid page number.
        if (_totalCount <= countPerPage)
        {
            return _propList.ToArray();
        }
        int idx = (_currentPage - 1) * countPerPage;
        int num = countPerPage;
        int temp = _totalCount - idx;
        // Only the last page can be short: with 25 items, page 3 starts at index 24 and takes 1
        // item.
        if (_currentPage == maxPage && temp < num)
        {
            num = temp;
        }
        
        for (int i = 0; i < num; i++)
        {
            collections.Add(_propList[i + idx]);
        }
        
        return collections.ToArray();
    }

    public ZDataBase[] CurrentPage()
    {
        if (_currentPage < _maxPage)
        {
            return GetPropsByPage(_currentPage);
        }
        else
        {
            return GetPropsByPage(_currentPage);
        }
    }

    public ZDataBase[] NextPage()
    {
        // At the last page the number stays put, so the same page is returned again.
        if (_currentPage < _maxPage)
        {
            _currentPage++;
            return GetPropsByPage(_currentPage);
        }
        else
        {
            return GetPropsByPage(_currentPage);
        }
    }

    public ZDataBase[] PrePage()
    {
        if (_currentPage > 1)
        {
            _currentPage--;
            return GetPropsByPage(_currentPage);
        }
        else
        {
            return GetPropsByPage(_currentPage);
        }
    }

    public override void Clear()
    {
        _currentPage = 0;
        _maxPage = 0;
        _totalCount = 0;
        if (_propList != null)
        {
            _propList.Clear();
        }
    }
}
