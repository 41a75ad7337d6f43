/*
 * Holds the criteria for a search in a backup index: a file name constraint, a search context and
 * a list of categories to filter by. FilterByCategories never returns null, because both the
 * getter and the setter replace a missing list with a new empty one.
 */
using System.Security;
using  ObraTec.CategoryManagement;

namespace ObraTec.BackupManagement
{
    public class BackupIndexFileSearchQuery
    {
        public string              FileNameConstraint { get; set; }
        public SearchTypeContext   SearchContext      { get; set; }

        private System.Collections.Generic.List<CategoryFBExtension> _FilterByCategories;
        public System.Collections.Generic.List<CategoryFBExtension> FilterByCategories
        {
            get
            {
                if (this._FilterByCategories == null)
                    this._FilterByCategories = new System.Collections.Generic.List<CategoryFBExtension>();
                return this._FilterByCategories;
            }
            set
            {
                // A non-null list is kept by reference, so later changes the caller makes to it
                // show up in the query.
                if (value == null)
                    this._FilterByCategories = new System.Collections.Generic.List<CategoryFBExtension>();
                else
                    this._FilterByCategories = value;
            }
        }

    }
}
