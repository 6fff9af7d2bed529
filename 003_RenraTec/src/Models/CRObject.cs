/*
 * Base type giving each stored object a Guid ID, as CRRepository requires.
 */
using System;

namespace RenraTec.Models
{
    public class CRObject
    {
        public Guid ID { get; set; }
    }
}
