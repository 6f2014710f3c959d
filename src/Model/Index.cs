using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.SQLite;

namespace Galritec.Model
{
    /// <summary>
    /// Holds an index name, the table it belongs to, its column names in list order and whether
    /// it is unique.
    /// </summary>
    class Index
    {
        public string Name { get; set; }
        public string Table { get; set; }
        public List<string> Columns { get; set; }
        public bool IsUnique { get; set; }
    }
}
