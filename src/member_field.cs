/*
 * Describes one member by type and name, plus a description that stays null when the two-argument
 * constructor is used.
 */
namespace MoonlitDLL
{
    public class member_field
    {
        public string type;
        public string name;
        public string description;

        public member_field(string type_, string name_)
        {
            this.type = type_;
            this.name = name_;
        }

        public member_field(string type_, string name_, string description_)
        {
            this.type = type_;
            this.name = name_;
            this.description = description_;
        }
    }
}
