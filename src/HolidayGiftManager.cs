/*
 * Keeps the holiday list loaded from the Cfg/HoliDay XML resource and marks a holiday as taken.
 * TakeHoliDay writes a PlayerPrefs flag keyed by holiday type and year, then notifies
 * onTakeHoliday. Only the first instance loads the list and becomes the singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HolidayGiftManager : MonoBehaviour
{

    private static HolidayGiftManager _instance;

    private List<HolidayItem> _holidayList = new List<HolidayItem>();

    public List<HolidayItem> holidayList
    {
        get { return _holidayList; }
        set { _holidayList = value; }
    }

    public static HolidayGiftManager instance
    {
        get
        {
            return _instance;
        }
    }

    public System.Action onTakeHoliday;


    void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
            _holidayList = Utils.LoadXML<HolidayItem>("Cfg/HoliDay");
        }
    }

    public void TakeHoliDay(HolidayType type,int year)
    {
        // The key is the enum name with the year appended directly, so type Foo and year 7 give
        // Foo7. The stored value is always 1.
        string holidayStr = type.ToString() + year ;
        PlayerPrefs.SetInt(holidayStr,1);
        if(onTakeHoliday != null)
        {
            onTakeHoliday();
        }
    }

    public int haveHoliDay
    {
        get
        {
            return 0;
        }
    }





}
