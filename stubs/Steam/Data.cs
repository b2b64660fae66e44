// Stand-in for the Steam Workshop plug-in's data types (LapinerTools.Steam.Data): the items, lists,
// updates and event arguments that the workshop browser and publisher read and write.
using System;
using System.Collections.Generic;

namespace LapinerTools.Steam.Data
{
    public class ErrorEventArgs : EventArgs
    {
        public bool IsError;
        public string ErrorMessage;
        public ErrorEventArgs() { }
        public ErrorEventArgs(string errorMessage) { IsError = true; ErrorMessage = errorMessage; }
    }

    public class WorkshopItem
    {
        internal ulong id;
        public string Name;
        public string Description;
        public string PreviewImageURL;
        public bool IsSubscribed;
        public bool IsInstalled;
        public bool IsVotedUp;
        public bool IsVotedDown;
        public bool IsFavorited;
        public uint VotesUp;
        public uint VotesDown;
        public uint Favorites;
    }

    public class WorkshopItemList
    {
        public uint PagesItems;
        public List<WorkshopItem> Items = new List<WorkshopItem>();
    }

    public class WorkshopItemUpdate
    {
        public string Name;
        public string Description;
        public string IconPath;
        public string ContentPath;
    }

    public class WorkshopItemListEventArgs : ErrorEventArgs
    {
        public WorkshopItemList ItemList;
    }

    public class WorkshopItemEventArgs : ErrorEventArgs
    {
        public WorkshopItem Item;
    }

    public class WorkshopItemUpdateEventArgs : ErrorEventArgs
    {
        public WorkshopItemUpdate Item;
    }
}
