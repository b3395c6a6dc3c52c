/*
 * Settable data for one start-screen page: a title and a description by id, an image resource
 * number, and flags that mark the first and last page.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.Home
{
    public class StartScreen
    {
        private string _titleId;

        private int _imageOfStartScreen;

        private string _descriptionId;
        
        private bool _isFirstStartScreen;

        private bool _isLastStartScreen;

        public string TitleId
        {
            get { return _titleId; }
            set { _titleId = value; }
        }

        public int Image
        {
            get { return _imageOfStartScreen; }
            set { _imageOfStartScreen = value; }
        }

        public string DescriptionId
        {
            get { return _descriptionId; }
            set { _descriptionId = value; }
        }

        /// <summary>
        /// Both flags start false and are set independently; nothing here limits first or last to a
        /// single page or stops one page from being both.
        /// </summary>
        public bool IsFirstStartScreen
        {
            get { return _isFirstStartScreen; }
            set { _isFirstStartScreen = value; }
        }

        public bool IsLastStartScreen
        {
            get { return _isLastStartScreen; }
            set { _isLastStartScreen = value; }
        }
    }
}
