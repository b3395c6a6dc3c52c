/*
 * Holds the data for a dialog that lists project and item tags, in one of two modes chosen by the
 * constructor. The first constructor takes one project list and one item list; the second takes
 * four lists, with same and different tags for items and for projects, and marks the dialog as
 * multi-selection. Tags merges the lists that the current mode uses into one list. ShowProject and
 * ShowItem are flags for the view, and ShowBoth is true only when both are set.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs.Tags
{
    public class DialogTagListViewModel : DialogViewModel
    {
        private readonly string _titleTextId;
        private readonly string _projectDescriptionTextId;
        private readonly string _itemDescriptionTextId;
        private readonly string _addProjectTagTextId;
        private readonly string _addItemTagTextId;
        /// <summary>
        /// Read by Tags only in single-selection mode.
        /// </summary>
        private readonly List<TagItem> _projectTags;
        private readonly List<TagItem> _itemTags;
        /// <summary>
        /// Set only by the multi-selection constructor; after the single-selection constructor,
        /// these four fields stay null.
        /// </summary>
        private readonly List<TagItem> _sameItemTags;
        private readonly List<TagItem> _differentItemTags;
        private readonly List<TagItem> _sameProjectTags;
        private readonly List<TagItem> _differentProjectTags;
        private readonly string _doneTextId;
        private readonly Action<IList<TagItem>> _doneAction;
        private readonly Action _addProjectTagAction;
        private readonly Action _addItemTagAction;
        private readonly bool _isMultiSelection;
        private readonly bool _showItem;
        private readonly bool _showProject;

        public string Title => TextLocalization.GetLocalizedText(_titleTextId);

        public string ProjectDescription => TextLocalization.GetLocalizedText(_projectDescriptionTextId);

        public string ItemDescription => TextLocalization.GetLocalizedText(_itemDescriptionTextId);

        public string DoneText => TextLocalization.GetLocalizedText(_doneTextId);

        public string AddProjectTagText => TextLocalization.GetLocalizedText(_addProjectTagTextId);

        public string AddItemTagText => TextLocalization.GetLocalizedText(_addItemTagTextId);

        public List<TagItem> ProjectTags => _projectTags;

        public List<TagItem> ItemTags => _itemTags;

        /// <summary>
        /// Returns a new list on every read, so adding to or removing from the result leaves the
        /// stored lists unchanged.
        /// </summary>
        public List<TagItem> Tags
        {
            get
            {
                var tagList = new List<TagItem>();
                // Multi mode puts project tags before item tags and, within each group, same tags
                // before different ones. For example, 2 same project, 1 different project, 0 same
                // item and 3 different item tags give 6 entries, with the three project tags
                // first.
                if (IsMultiSelected)
                {
                    tagList.AddRange(_sameProjectTags);
                    tagList.AddRange(_differentProjectTags);
                    tagList.AddRange(_sameItemTags);
                    tagList.AddRange(_differentItemTags);
                }
                else
                {
                    tagList.AddRange(_projectTags);
                    // Only the item list is null-checked, so a single-selection dialog can be
                    // built without item tags.
                    if (_itemTags != null)
                    {
                        tagList.AddRange(_itemTags);
                    }
                }
                return tagList;
            }
        }

        public Action<IList<TagItem>> DoneAction => _doneAction;
        public Action AddProjectTagAction => _addProjectTagAction;

        public Action AddItemTagAction => _addItemTagAction;

        public bool ShowItem => _showItem;

        public bool ShowProject => _showProject;

        public bool ShowBoth => ShowItem && ShowProject;

        public bool IsMultiSelected => _isMultiSelection;

        public List<TagItem> SameItemTags => _sameItemTags;

        public List<TagItem> DifferentItemTags => _differentItemTags;

        public List<TagItem> SameProjectTags => _sameProjectTags;

        public List<TagItem> DifferentProjectTags => _differentProjectTags;

        /// <summary>
        /// Leaves the multi-selection flag false and the four same/different lists null. In the
        /// parameter list, showProject comes before showItem.
        /// </summary>
        public DialogTagListViewModel(string titleTextId, string projectDescriptionTextId, string itemDescriptionTextId, string doneTextId, string addProjectTagTextId, string addItemTagTextId, List<TagItem> projectTags, List<TagItem> itemTags, Action<IList<TagItem>> doneAction, Action addProjectTagAction, Action addItemTagAction, bool showProject, bool showItem)
        {
            _titleTextId = titleTextId;
            _projectDescriptionTextId = projectDescriptionTextId;
            _itemDescriptionTextId = itemDescriptionTextId;
            _addProjectTagTextId = addProjectTagTextId;
            _addItemTagTextId = addItemTagTextId;
            _projectTags = projectTags;
            _itemTags = itemTags;
            _doneTextId = doneTextId;
            _doneAction = doneAction;
            _addProjectTagAction = addProjectTagAction;
            _addItemTagAction = addItemTagAction;
            _showItem = showItem;
            _showProject = showProject;
        }

        /// <summary>
        /// Project and item lists start empty here, so in multi-selection mode ProjectTags and
        /// ItemTags return empty lists rather than null.
        /// </summary>
        public DialogTagListViewModel(string titleTextId, string projectDescriptionTextId, string itemDescriptionTextId, string doneTextId, string addProjectTagTextId, string addItemTagTextId, Action<IList<TagItem>> doneAction, Action addProjectTagAction, Action addItemTagAction, List<TagItem> sameItemTags, List<TagItem> differentItemTags, List<TagItem> sameProjectTags, List<TagItem> differentProjectTags, bool showProject, bool showItem)
        {
            _titleTextId = titleTextId;
            _projectDescriptionTextId = projectDescriptionTextId;
            _itemDescriptionTextId = itemDescriptionTextId;
            _addProjectTagTextId = addProjectTagTextId;
            _addItemTagTextId = addItemTagTextId;
            _projectTags = new List<TagItem>();
            _itemTags = new List<TagItem>();
            _doneTextId = doneTextId;
            _doneAction = doneAction;
            _addProjectTagAction = addProjectTagAction;
            _addItemTagAction = addItemTagAction;
            _sameItemTags = sameItemTags;
            _differentItemTags = differentItemTags;
            _sameProjectTags = sameProjectTags;
            _differentProjectTags = differentProjectTags;
            _isMultiSelection = true;
            _showItem = showItem;
            _showProject = showProject;
        }
    }
}
