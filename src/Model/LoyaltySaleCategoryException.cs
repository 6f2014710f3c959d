/*
 * Marks a sale category code within a loyalty program with two independent flags, ExcludeLoyalty
 * and ExcludeCampaign, linked through LoyaltyProgramId to
 * LoyaltyProgram.LoyaltySaleCategoryException. The category is stored only as a string, with no
 * navigation to a category entity.
 */
namespace Galritec.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class LoyaltySaleCategoryException
    {
        public LoyaltySaleCategoryException() {
        }
    
        [Key]
        public int Id { get; set; }
        public int LoyaltyProgramId { get; set; }
        public string SaleCategoryCode { get; set; }
        public bool ExcludeLoyalty { get; set; }
        public bool ExcludeCampaign { get; set; }


        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("LoyaltySaleCategoryException")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("LoyaltyProgramId")]
        public virtual LoyaltyProgram LoyaltyProgram { get; set; }
    }
}
