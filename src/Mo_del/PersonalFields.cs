/*
 * Plain property bags for applicant and status data, with every value, flags included, held as a
 * string. statusResult mirrors the JSON reply that ZaltaTix.CheckStatus deserializes: a status
 * string plus a list of statusFields records. CheckStatus then copies that status into
 * statusFields.Message, so callers read the outcome from the records alone.
 */
using System.Collections.Generic;

namespace CalbeRex.Mo_del
{
    class PersonalFields
    {
        public string  IdentityNumber { get; set; }
        public string postID { get; set; }
        public string cnic { get; set; }
        public string name { get; set; }
        public string dob { get; set; }
        public string gender { get; set; }
        public string religion { get; set; }
        public string disability { get; set; }
        public string district { get; set; }
        public string province { get; set; }
        public string Qouta { get; set; }
        public string center { get; set; }
        public string fatherName { get; set; }
        public string reason { get; set; }
        public string postName { get; set; }
        public string status { get; set; }
    }
    public class statusFields
    {
        public string name { get; set; }
        public string identityNumber { get; set; }
        public string postID { get; set; }
        public string cnic { get; set; }
        public string dob { get; set; }
        public string gender { get; set; }
        public string religion { get; set; }
        public string disability { get; set; }
        public string district { get; set; }
        public string province { get; set; }
        public string center { get; set; }
        public string fatherName { get; set; }
        public string reason { get; set; }
        public string postName { get; set; }
        public string status { get; set; }
        /// <summary>
        /// This is text, not a bool, so any check on it must compare strings.
        /// </summary>
        public string isAllowed { get; set; }
        /// <summary>
        /// CheckStatus fills this with the reply's status, either on the first record or on a
        /// record that holds nothing else.
        /// </summary>
        public string Message { get; set; }

    }
    public class statusResult
    {
        /// <summary>
        /// Outside code cannot create one with new.
        /// </summary>
        private statusResult()
        { }
        public string status { get; set; }
        /// <summary>
        /// CheckStatus indexes this list only when status is "ok".
        /// </summary>
        public List<statusFields> record { get; set; }
    }
}
