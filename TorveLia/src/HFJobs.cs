/*
 * Wraps calls on the IRWIN control service in job methods and registers those methods with
 * Hangfire as recurring jobs. Each job method builds a fresh control service from
 * IRWINControlServiceFactory and makes one call on it. Where that call takes a job name, the
 * method passes its HFJobName as text. It then writes a message to the console. SetJobSchedule
 * ties each HFJobName id to one job method through an expression tree, so Hangfire can later
 * create a new HFJobs and call the method. initialJob runs UpdateJobsFromIRWIN, a person add and a
 * qualification add straight away and then sets the schedule, while resetJob only sets the
 * schedule.
 */
using Hangfire;
using TorveLia._1Utility;
using System;
using System.Linq.Expressions;
using TorveLia.IRWIN.Models;
using TorveLia.IRWIN.Services;

namespace TorveLia
{
    public class HFJobs
    {

        public void UpdateQualsReplaceFlagJob()
        {
            // The factory gets 0, a new ApplicationTokenProvider and four nulls; every job here
            // builds its service the same way, so a change to these arguments must be made in each
            // method.
            IControlService srv = new IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
            srv.UpdateQualsReplaceFlag(HFJobName.UpdateQualsReplaceFlag.ToString());

            Console.Write("UpdateQualsReplaceFlagJob!");
        }

        public void ImportExperiencesJob()
        {
            IControlService srv = new IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
            srv.ImportIRWINExperiences();

            Console.Write("ImportExperiencesJob!");
        }

        public void ImportQualJobs()
        {
            IControlService srv = new IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
            srv.UpdateJobsFromIRWIN();

            Console.Write("ImportQualJobs!");
        }

        public void AddPersonsJob()
        {
            IControlService srv = new IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
            PersonsResults r = srv.AddResourcesToIRWIN(HFJobName.AddPersonsToIRWIN.ToString(), null);

            Console.Write(r.message);
        }

        public void UpdatePersonsJob()
        {
            IControlService srv = new IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
            // Update and delete both go through PersonsToIRWIN; only the job name passed in tells
            // them apart.
            PersonsResults r= srv.PersonsToIRWIN(HFJobName.UpdatePersonsToIRWIN.ToString());
            Console.Write(r.message);
        }

        public void DeletePersonsJob()
        {
            IControlService srv = new IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
            PersonsResults r = srv.PersonsToIRWIN(HFJobName.DeletePersonsFromIRWIN.ToString());
            Console.Write(r.message);
        }

        public void AddPersonsQualsJob()
        {
            IControlService srv = new IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
            QualsResults r= srv.AddQualificationsToIRWIN(HFJobName.AddQualificationsToIRWIN.ToString());
            Console.Write(r.message);
        }

        public void UpdatePersonsQualsJob()
        {
            IControlService srv = new IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
            QualsResults r = srv.UpdateQualificationsToIRWIN(HFJobName.UpdateQualificationsToIRWIN.ToString());
            Console.Write(r.message);
        }

        public void DeletePersonsQualsJob()
        {
            IControlService srv = new IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
            QualsResults r= srv.DeleteQualificationsFromIRWIN(HFJobName.DeleteQualificationsFromIRWIN.ToString());
            Console.Write(r.message);
        }

        public void initialJob()
        {
            IControlService manageData = new IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
            manageData.UpdateJobsFromIRWIN();

            IqsProperties props = new IqsProperties();
            // When IsIrwinActive is set, the add call gets 1000 as its second argument, otherwise
            // null. Both results are discarded, as is the qualification result below.
            if (props.IsIrwinActive)
            {
                PersonsResults r = manageData.AddResourcesToIRWIN(HFJobName.AddPersonsToIRWIN.ToString(), 1000);
            }
            else {
                PersonsResults r = manageData.AddResourcesToIRWIN(HFJobName.AddPersonsToIRWIN.ToString(), null);
            }

            QualsResults qr = manageData.AddQualificationsToIRWIN(HFJobName.AddQualificationsToIRWIN.ToString());

            // schedule the recurring jobs
            SetJobSchedule();
        }

        public void resetJob() {
            SetJobSchedule();
        }

        /// <summary>
        /// Registers or replaces eight recurring jobs. AddOrUpdate keys on the id string, so
        /// calling this again, as resetJob does, replaces each schedule with freshly drawn minutes
        /// rather than adding duplicates. All times use the server's local time zone, and with
        /// setWeekly left true the experience import also gets a weekly slot.
        /// </summary>
        public void SetJobSchedule(Boolean setWeekly = true)
        {
            TimeZoneInfo bst = TimeZoneInfo.Local;
            // Builds () => new HFJobs().ImportQualJobs(). GetMethod finds the method by its name
            // string, so renaming a job method without changing the string makes GetMethod return
            // null and Expression.Call throw. "0 0 1 * *" runs at 00:00 on the first day of each
            // month.
            RecurringJob.AddOrUpdate(HFJobName.ImportIRWINJobs.ToString(),
                       Expression.Lambda<Action>(Expression.Call(Expression.New(typeof(HFJobs)), typeof(HFJobs).GetMethod("ImportQualJobs"))),
                       "0 0 1 * *", bst);

            RecurringJob.AddOrUpdate(HFJobName.UpdateQualsReplaceFlag.ToString(),
                       Expression.Lambda<Action>(Expression.Call(Expression.New(typeof(HFJobs)), typeof(HFJobs).GetMethod("UpdateQualsReplaceFlagJob"))),
                       CRON.EveryDayAt("0", GetRandomMinute(30,59)), bst);

            RecurringJob.AddOrUpdate(HFJobName.AddPersonsToIRWIN.ToString(),
                Expression.Lambda<Action>(Expression.Call(Expression.New(typeof(HFJobs)), typeof(HFJobs).GetMethod("AddPersonsJob"))),
                CRON.EveryDayAt("1", GetRandomMinute(30,59)), bst);

            // Jobs that share a first argument to EveryDayAt draw minutes from disjoint ranges, 0
            // to 28 and 30 to 58, so within each such pair the two never get the same minute.
            RecurringJob.AddOrUpdate(HFJobName.UpdatePersonsToIRWIN.ToString(),
                Expression.Lambda<Action>(Expression.Call(Expression.New(typeof(HFJobs)), typeof(HFJobs).GetMethod("UpdatePersonsJob"))),
                CRON.EveryDayAt("2", GetRandomMinute(0, 29)), bst);

            RecurringJob.AddOrUpdate(HFJobName.AddQualificationsToIRWIN.ToString(),
                       Expression.Lambda<Action>(Expression.Call(Expression.New(typeof(HFJobs)), typeof(HFJobs).GetMethod("AddPersonsQualsJob"))),
                       CRON.EveryDayAt("2", GetRandomMinute(30, 59)), bst);

            RecurringJob.AddOrUpdate(HFJobName.UpdateQualificationsToIRWIN.ToString(),
                       Expression.Lambda<Action>(Expression.Call(Expression.New(typeof(HFJobs)), typeof(HFJobs).GetMethod("UpdatePersonsQualsJob"))),
                       CRON.EveryDayAt("3", GetRandomMinute(0, 29)), bst);


            RecurringJob.AddOrUpdate(HFJobName.DeletePersonsFromIRWIN.ToString(),
                Expression.Lambda<Action>(Expression.Call(Expression.New(typeof(HFJobs)), typeof(HFJobs).GetMethod("DeletePersonsJob"))),
                CRON.EveryDayAt("3", GetRandomMinute(30, 59)), bst);

            RecurringJob.AddOrUpdate(HFJobName.DeleteQualificationsFromIRWIN.ToString(),
                Expression.Lambda<Action>(Expression.Call(Expression.New(typeof(HFJobs)), typeof(HFJobs).GetMethod("DeletePersonsQualsJob"))),
                CRON.EveryDayAt("4", GetRandomMinute(0, 29)), bst);

            if (setWeekly)
            {
                SetImportExperienceWeekly();
            }
        }

        /// <summary>
        /// Random.Next excludes the upper bound, so GetRandomMinute(30, 59) yields 30 to 58 and
        /// GetRandomMinute(0, 29) yields 0 to 28.
        /// </summary>
        private String GetRandomMinute(int start, int end) {
            Random rnd = new Random();

            int min = rnd.Next(start, end);

            return min.ToString();
        }


        /// <summary>
        /// Picks a day from 0 to 6 and a minute from 0 to 28 and builds a five-field cron string
        /// for hour 1. For example, minute 12 and day 3 give "12 1 * * 3", which is 01:12 every
        /// Wednesday, since cron counts Sunday as 0. The drawn day is returned.
        /// </summary>
        public int SetImportExperienceWeekly()
        {
            Random rnd = new Random();

            int dayOfWeek = rnd.Next(0, 7);

            SetImportExperienceJob(string.Format("{0} 1 * * {1}", GetRandomMinute(0,29), dayOfWeek));

            return dayOfWeek ;
        }

        /// <summary>
        /// Uses the same recurring-job id as the weekly setup, so calling this replaces a weekly
        /// schedule with a daily one, and calling the weekly setup afterwards does the reverse.
        /// </summary>
        public void SetImportExperienceDaily()
        {
            SetImportExperienceJob(CRON.EveryDayAt("1", GetRandomMinute(0,29)));
        }

        private void SetImportExperienceJob(String cronExpression)
        {
            TimeZoneInfo bst = TimeZoneInfo.Local;
            RecurringJob.AddOrUpdate(HFJobName.ImportIRWINExperience.ToString(),
                Expression.Lambda<Action>(Expression.Call(Expression.New(typeof(HFJobs)), typeof(HFJobs).GetMethod("ImportExperiencesJob"))),
                    cronExpression, bst);
        }

    }
}
