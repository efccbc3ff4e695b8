namespace BRASATEC.Data.CBC
{
    /// <summary>
    /// One respondent read from a choice data file.
    /// </summary>
    public class CBCRespondent
    {
        /// <summary>
        /// The respondent number as the file writes it; it keys the demographics file.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The demographics the choice file holds (none for CSV data).
        /// </summary>
        public double[] Demographics { get; set; }

        /// <summary>
        /// The none option of the respondent's tasks.
        /// </summary>
        public ChoiceTaskNoneOption NoneOption { get; set; }

        /// <summary>
        /// The tasks in the order of the project's task list.
        /// </summary>
        public ChoiceTask[] Tasks { get; set; }

        public int TaskCount
        {
            get { return Tasks.Length; }
        }
    }

    /// <summary>
    /// One task of a respondent: the concepts shown and the answers given.
    /// </summary>
    public class ChoiceTask
    {
        /// <summary>
        /// Concepts[concept, attribute]: the 1-based level number, 0 when the concept lacks the
        /// attribute (the none alternative has 0 everywhere), or the value itself for a specified
        /// attribute.
        /// </summary>
        public double[,] Concepts { get; set; }

        /// <summary>
        /// One response per concept: 1 chosen, 0 not (Choice); the allocation (Rating); 1 best,
        /// -1 worst, 0 neither (BestWorst).
        /// </summary>
        public double[] Responses { get; set; }

        /// <summary>
        /// The answer to the dual-response none question.
        /// </summary>
        public DualNoneResponse DualResponseChoice { get; set; }

        public int NumConcepts
        {
            get { return Concepts.GetLength(0); }
        }

        public int NumAttributes
        {
            get { return Concepts.GetLength(1); }
        }
    }
}
