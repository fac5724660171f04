using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The uids of the selected command list rows, in selection order.
    /// </summary>
    public class SelectedUidList : CollectionBase
    {
        /// <summary>
        /// Throws for an index outside the list, so [0] of an empty list throws.
        /// </summary>
        public UidPair this[int index]
        {
            get { return (UidPair)List[index]; }
        }

        public void Add(UidPair uidPair)
        {
            List.Add(uidPair);
        }

        /// <summary>
        /// The pairs separated by ", ", for example "MAIN:ID_Line, MAIN:ID_Arc".
        /// </summary>
        public override string ToString()
        {
            string text = string.Empty;
            foreach (UidPair uidPair in List)
            {
                if (text.Length > 0)
                {
                    text += ", ";
                }
                text += uidPair?.ToString();
            }
            return text;
        }
    }
}
