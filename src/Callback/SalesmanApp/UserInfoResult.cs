/*
 * Describes the logged-in user, with job, store, salesman and tenant identity, display flags,
 * feedback lists and response types. It also holds the password-reset and login-registration
 * shapes used around it. PasswordResetQuestion is the only type here with behaviour: a get-only
 * answer list that grows through AddAnswer, and an index that points into it.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Galritec.Callback.SalesmanApp
{
    public class UserDetailResult : Model.GalritecApiResult
    {
        public Model.TenantUserJobTypeResult TenantUserJobType { get; set; }

        public int UserId { get; set; }

        public int Id { get; set; }

        public Model.JobEnum JobView { get; set; }
    }

    /// <summary>
    /// Job and JobType are separate JobEnum members, and TenantUserJobType is text next to its
    /// numeric TenantUserJobTypeId. Setting one of a pair does not update the other.
    /// </summary>
    public class UserInfoResult : Model.GalritecApiResult
    {
        public int UserId { get; set; }

        public string TenantUserJobType { get; set; }
        public int TenantUserJobTypeId { get; set; }

        public int ConectaUserId { get; set; }

        public Model.JobEnum Job { get; set; }

        public string JobName { get; set; }

        public string StoreCode { get; set; }

        public string StoreName { get; set; }

        public int StoreId { get; set; }

        public int SalesmanId { get; set; }

        public string SalesmanCode { get; set; }

        public string SalesmanName { get; set; }

        public string CustomName { get; set; }

        public string Nickname { get; set; }

        public string FirstName { get; set; }

        public int TenantId { get; set; }

        public string TenantName { get; set; }

        public int ReminderQty { get; set; }

        public int ProspectQty { get; set; }

        public bool HideVitrineIndicators { get; set; }

        public bool HideNewCustomerQty { get; set; }

        public bool HideLoyaltyIndicators { get; set; }

        public bool OnlyUserInfo { get; set; }

        public int SearchCustomerLevel { get; set; }

        public string UserImageUrl { get; set; }

        /// <summary>
        /// Nullable, so a user with no recorded password change reads null.
        /// </summary>
        public DateTime? LastChangedPwdDate { get; set; }

        public string EnterpriseToken { get; set; }

        public Model.JobEnum JobType { get; set; }

        public List<KeyValueInfo> SalesmanContactFeedbacks { get; set; }

        public List<ConectaCustomerResponseType> CustomerResponseTypes { get; set; }

        public Model.DataOriginTypeEnum ProductIntegrationType { get; set; }
    }

    public class PasswordResetQuestion
    {
        public string Question { get; set; }

        /// <summary>
        /// Get-only, so callers cannot replace the list. They can only append through AddAnswer or
        /// mutate it directly.
        /// </summary>
        public List<string> Answers { get; }

        public int RightAnswerIndex { get; set; }

        public PasswordResetQuestion()
        {
            this.Question = "";
            this.Answers = new List<string>();
            // Starts at -1, which is outside any index of Answers. After three AddAnswer calls,
            // the valid values run from 0 to 2, and nothing here checks the stored value against
            // that range.
            this.RightAnswerIndex = -1;
        }

        /// <summary>
        /// Appends in call order, so the position of each answer, counted from 0, is the index that
        /// RightAnswerIndex must use.
        /// </summary>
        public void AddAnswer(string answer)
        {
            this.Answers.Add(answer);
        }
    }

    public class RegisterLoginUserRequest
    {
        public string Version { get; set; }

        public string OsVersion { get; set; }
    }

    /// <summary>
    /// Adds no members; it exists as a distinct result type over GalritecApiResult.
    /// </summary>
    public class RegisterLoginUserResult : Model.GalritecApiResult
    {
    }

    public class ConectaCustomerResponseType
    {
        public int Id { get; set; }

        public string Description { get; set; }
        public int LabelResponseType { get; set; }

        public bool ReadOnly { get; set; }

        public ConectaCustomerResponseType()
        {
        }
    }
}
