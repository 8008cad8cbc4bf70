/*
 * Serializes a StatusReport to and from one semicolon-separated line of six fields: auto-run type
 * as an int, percent, step value, current step, total steps and message. Both directions enforce
 * the same rules, a non-blank string of at most MAX_LENGTH characters, and throw
 * StatusReportConverter exceptions when these fail. Parsing is lenient for the type and step
 * fields, which fall back to Unknown, but strict for the three plain integer fields.
 */
using LanroLin.FactoryReset.Shared.Exceptions;
using System;
using LanroLin.FactoryReset.Shared.Extensions;
using LanroLin.FactoryReset.Shared.Models;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;

namespace LanroLin.FactoryReset.Shared.Converter
{
    public class StatusReportConverter
    {
        /// <summary>
        /// The limit is compared with string.Length, so it counts UTF-16 characters (10 × 1024 =
        /// 10240), not encoded bytes.
        /// </summary>
        private const int MAX_LENGTH = 10 * 1024;//10KiB.

        /// <summary>
        /// Converts a string into a StatusReport
        /// </summary>
        /// <param name="statusReportString">A string that contains the details of a Status Report</param>
        /// <returns>Returns a configured StatusReport</returns>
        public static StatusReport StringToStatusReport(string statusReportString)
        {
            var statusReport = new StatusReport();

            if (string.IsNullOrWhiteSpace(statusReportString))
            {
                throw new StatusReportConverterMessageTooShortException($"The Status Report string is too short. It's NUll, empty or Whitespace.");
            }
            else if (statusReportString.Length > MAX_LENGTH)
            {
                throw new StatusReportConverterMessageTooLongException($"The Status Report string is too long. Expected max:{MAX_LENGTH} but it was {statusReportString.Length} ");
            }

            // Fields are split on every ';' with no escaping, so the message itself must not
            // contain ';': "1;50;2;1;3;a;b" yields seven parts and is rejected below.
            string[] split = statusReportString.Split(';');

            // Example: "1;50;2;1;3;Copying" gives ApplyImage, 50 percent, step value 2, step 1 of
            // 3 and message "Copying".
            if (split.Length != 6)
            {
                throw new StatusReportConverterElementException($"Could not convert status report string to StatusReport. Missing component. Components found: {split.Length} expected 6.");
            }

            // Accepts a member name or its number; anything else becomes Unknown instead of
            // failing the whole parse.
            if (Enum.TryParse(split[0], out AutoRunType autoRunType))
            {
                statusReport.AutoRunType = autoRunType;
            }
            else
            {
                statusReport.AutoRunType = AutoRunType.Unknown;
            }

            // No range check: any int, such as 150 or -5, is stored as the percentage.
            if (int.TryParse(split[1], out int percent))
            {
                statusReport.Percent = percent;
            }
            else
            {
                throw new StatusReportConverterParseException("Could not parse Percentage.");
            }

            // A non-numeric step falls back to Unknown; a numeric one is resolved by
            // StatusReportStep.FromValue.
            if (int.TryParse(split[2], out int stepNumber))
            {
                statusReport.Step = StatusReportStep.FromValue(stepNumber);
            }
            else
            {
                statusReport.Step = StatusReportStep.Unknown;
            }

            if (int.TryParse(split[3], out int currentStep))
            {
                statusReport.CurrentStep = currentStep;
            }
            else
            {
                throw new StatusReportConverterParseException("Could not parse CurrentStep");
            }

            if (int.TryParse(split[4], out int totalSteps))
            {
                statusReport.TotalSteps = totalSteps;
            }
            else
            {
                throw new StatusReportConverterParseException("Could not parse TotalSteps");
            }

            // The message is taken verbatim and may be empty, as in "1;50;2;1;3;".
            statusReport.Message = split[5];

            return statusReport;
        }

        /// <summary>
        /// Converts a Status Report into a string
        /// </summary>
        /// <param name="statusReport">The StatusReport object than contains the status report.</param>
        /// <returns>A string that contains the details of the status report.</returns>
        public static string StatusReportToString(StatusReport statusReport)
        {
            string outputString = string.Empty;

            // The type is written as its int value, which the parser's Enum.TryParse reads back; a
            // null report or Step throws NullReferenceException here.
            outputString = $"{(int)statusReport.AutoRunType};{statusReport.Percent};{statusReport.Step.Value};{statusReport.CurrentStep};{statusReport.TotalSteps};{statusReport.Message}";

            if (string.IsNullOrWhiteSpace(outputString))
            {
                throw new StatusReportConverterMessageTooShortException($"The Status Report string is too short. It's NUll, empty or Whitespace.");
            }
            else if (outputString.Length > MAX_LENGTH)
            {
                throw new StatusReportConverterMessageTooLongException($"The Status Report string is too long. Expected max:{MAX_LENGTH} but it was {outputString.Length} ");
            }

            return outputString;
        }
    }
}
