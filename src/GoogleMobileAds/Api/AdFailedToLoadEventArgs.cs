/*
 * Event arguments for a failed ad load, carrying the failure message.
 */
using System;
namespace GoogleMobileAds.Api{
public class AdFailedToLoadEventArgs : EventArgs
{
    public string Message {get; set;}
}
}
