namespace RenraTec.Helper
{
    public static class Challenge
    {
        /// <summary>
        /// The token that tells the server a developer's computer is calling. Its secret is not
        /// part of this code, so no token is made: the result is always empty.
        /// </summary>
        public static string GenerateTimeBasedChallenge()
        {
            return "";
        }
    }
}
