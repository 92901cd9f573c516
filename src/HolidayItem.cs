/*
 * Data row for one holiday entry: id, title, begin and end date strings, and an iap id.
 */
using UnityEngine;
using System;


public class HolidayItem
{
    public int id
    { get; set; }
    public String title
    { get; set;}
    public String beginDate
    { get; set; }
    public String endDate
    { get; set; }
    public int iapID
    { get; set; }
}
