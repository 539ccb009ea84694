/*
 * Holds a titled list of chooser items and regroups them by section for a grouped list. Assigning
 * Items rebuilds ItemsGroups from scratch: one LinesGroup per distinct Section, headed by that
 * section, in the order the sections first appear. A null or empty list gives an empty group
 * collection. Only the Items setter triggers regrouping, so adding to or removing from the current
 * Items collection leaves ItemsGroups unchanged until Items is assigned again.
 */
using SOLRIFEN.Tools;
using Model.Tools;
using PortableTools.MVVMHelpers;
using PortableTools.MVVMHelpers.Services.Impl;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using XF.QuickCount.Model.Controls;
using XF.QuickCount.Models;


namespace XF.QuickCount.ViewModels.Common
{
    public class ObjectChooserSectionViewModel : BaseViewModel
    {
        private string _title;
        private ObservableCollection<LinesGroup<ObjectChooserSectionItem>> _itemsGroups;
        private ObservableCollection<ObjectChooserSectionItem> _items;
        ICommand _objectSelectedCommand;

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<LinesGroup<ObjectChooserSectionItem>> ItemsGroups
        {
            get { return _itemsGroups; }
            set
            {
                _itemsGroups = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ObjectChooserSectionItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged();
                // Regrouping runs after the Items change is raised, so ItemsGroups changes arrive
                // as a second notification.
                HandleGroupsChanged();
            }
        }

        public ICommand ObjectSelectedCommand
        {
            get { return _objectSelectedCommand; }
            set
            {
                _objectSelectedCommand = value;
                OnPropertyChanged();
            }
        }

        void HandleGroupsChanged()
        {
            if (Items == null || Items.Count <= 0)
            {
                // A new empty collection is assigned, so a cleared list still binds to a
                // collection rather than to null.
                ItemsGroups = new ObservableCollection<LinesGroup<ObjectChooserSectionItem>>();
                return;
            }

            var lstGroups = new List<LinesGroup<ObjectChooserSectionItem>>();

            // GroupBy keeps each item's original order within its section, so rows appear in the
            // same relative order as in Items.
            var headers = Items.GroupBy(l => { return l.Section; });

            foreach (var header in headers)
            {
                if (header.Count() > 0)
                {
                    var linesGroup = new LinesGroup<ObjectChooserSectionItem>();
                    linesGroup.AddRange(header.ToList());
                    linesGroup.Heading = header.Key;
                    lstGroups.Add(linesGroup);
                }
            }

            ItemsGroups = new ObservableCollection<LinesGroup<ObjectChooserSectionItem>>(lstGroups);
        }
    }
}
