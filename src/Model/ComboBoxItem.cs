/*
 * Key and description pair with public setters; the constructor sets both, and there is no
 * parameterless constructor.
 */
namespace Galritec.Model
{
    public class ComboBoxItem
    {
        private string key;
        private string description;

        /// <summary>
        /// A null for either argument is stored as is.
        /// </summary>
        public ComboBoxItem(string key, string des)
        {
            this.key = key;
            description = des;
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }
    }
}
