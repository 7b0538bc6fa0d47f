/*
 * Holds the fixed SQL text the e-mail service runs against the e-mail table. The statements use
 * named parameters, except for the two quota placeholders.
 */
namespace SOLRETOR.Mail
{
    internal class EmailServiceQueries
    {

        /// <summary>
        /// Runs two statements in one batch: the insert, then SCOPE_IDENTITY(), which returns the
        /// new Id from the same scope.
        /// </summary>
        public const string INSERT = @"INSERT INTO [SOLRETOREmailRobot] (
    [Module],
    [ModuleInfo],
    [ReferenceId],
    [ReferenceInfo],
    [SMTPHost],
    [SMTPPort],
    [From],
    [Password],
    [EnableSSL],
    [ReplyTo],
    [To],
    [Subject],
    [Body],
    [Status],
    [CreatedBy],
    [CreatedDate]
) VALUES (
    @Module,
    @ModuleInfo,
    @ReferenceId,
    @ReferenceInfo,
    @SMTPHost,
    @SMTPPort,
    @From,
    @Password,
    @EnableSSL,
    @ReplyTo,
    @To,
    @Subject,
    @Body,
    @Status,
    @CreatedBy,
    @CreatedDate
)

SELECT SCOPE_IDENTITY()";

        public const string UPDATE = @"UPDATE [SOLRETOREmailRobot]
SET [Status] = @Status,
    [Message] = @Message,
    [SentDate] = @SentDate,
    [ModifiedBy] = @ModifiedBy,
    [ModifiedDate] = @ModifiedDate
WHERE [Id] = @Id";

        /// <summary>
        /// Pending rows have status 0 or 2, and any other status counts as sent. Pending rows are
        /// numbered by CreatedDate across all senders. A row is kept while its number plus this
        /// month's sent total stays under {0} and its number plus its sender's count for today
        /// stays under {1}. Example: with a daily limit of 10 and a sender that has 3 sent today,
        /// rows numbered 1 to 6 are kept.
        /// </summary>
        public const string SELECT_TO_SEND = @"SELECT *
FROM (
    SELECT ER.*
          ,ROW_NUMBER() OVER(ORDER BY [CreatedDate]) AS RN
          ,ISNULL(MONTHLYCOUNT.[Count], 0) AS MONTHLYCOUNT
          ,ISNULL(DAILYCOUNT.[Count], 0) AS DAILYCOUNT
    FROM [SOLRETOREmailRobot] ER

    LEFT JOIN (
        SELECT COUNT(1) AS [Count]
        FROM [SOLRETOREmailRobot]
        WHERE YEAR([SentDate]) = YEAR(GETDATE()) AND
              MONTH([SentDate]) = MONTH(GETDATE()) AND
              [Status] NOT IN (-1, 0, 2)
    ) MONTHLYCOUNT ON MONTHLYCOUNT.[Count] >= 0

    LEFT JOIN (
        SELECT [From]
            ,COUNT(1) AS [Count]
        FROM [SOLRETOREmailRobot]
        WHERE CONVERT(date, [SentDate]) = CONVERT(date, GETDATE()) AND
              [Status] NOT IN (-1, 0, 2)
        GROUP BY [From]
    ) DAILYCOUNT ON DAILYCOUNT.[From] = ER.[From]

    WHERE [Status] IN (0, 2)
) T
WHERE T.RN + T.MONTHLYCOUNT < {0} AND
      T.RN + T.DAILYCOUNT < {1}";

        public const string FIND_BY_ID = @"SELECT *
FROM [SOLRETOREmailRobot]
WHERE Id = @Id";

    }
}
