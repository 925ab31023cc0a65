/*
 * Serializable row that pairs an edition number with a feature id.
 */
using System;

namespace Caltalix.Ucprobe.Licensing.Shared.Data
{
    [Serializable]
    public class EditionFeature
    {

        public int Id { get; set; }
        public int Edition { get; set; }
        public int IdFeature { get; set; }
    }
}
