/*
 * Tenant entity with an Id key, a name, an active flag and an optional parent tenant id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Galritec.Model

{
    public class Tenant
    {
        /// <summary>
        /// Starts both navigation collections as empty HashSets, so code can add to them without a
        /// null check.
        /// </summary>
        public Tenant()
        {
            this.ProgramTransaction = new HashSet<ProgramTransaction>();
            this.Sale = new HashSet<Sale>();
        }

        [Key]
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public Nullable<int> ParentTenantId { get; set; }
    
        public virtual ICollection<ProgramTransaction> ProgramTransaction { get; set; }
        public virtual ICollection<Sale> Sale { get; set; }
    }
}
