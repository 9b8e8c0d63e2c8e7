/*
 * Tests how each schedule type works out its next run time from a fixed Monday, and how the shared
 * Scheduler registry stores, rejects, removes and fires schedules. The schedule cases set a start
 * time, call CalculateNextInvokeTime and compare NextInvokeTime. Scheduler is used statically and
 * shared between tests, so those tests give each schedule a Guid-suffixed name and remove it in
 * finally.
 */
using System;
using System.Threading;
using QUABEREL.Manager;
using Xunit;

namespace Quaberel.Tests
{
    public class SchedulerTests
    {
        // Monday 2026-03-02
        private static readonly DateTime Monday = new DateTime(2026, 3, 2);

        [Fact]
        public void IntervalSchedule_StaysInTimeRangeAndWeekDays()
        {
            // With an interval of 1800 seconds, the 08:00 start moves to 08:30, which is still
            // inside the 08:00 to 17:00 range.
            var s = new IntervalSchedule("t-interval", Monday.AddHours(8), 1800, new TimeSpan(8, 0, 0), new TimeSpan(17, 0, 0));
            // Casting 1 to 5 to DayOfWeek gives Monday to Friday, because Sunday is 0.
            for (int d = 1; d <= 5; d++) s.SetWeekDay((DayOfWeek)d, true);
            s.SetWeekDay(DayOfWeek.Saturday, false);
            s.SetWeekDay(DayOfWeek.Sunday, false);

            s.CalculateNextInvokeTime();
            Assert.Equal(Monday.AddHours(8.5), s.NextInvokeTime);

            // 16:45 + 30 min leaves the range: next day at 08:00
            s.m_nextTime = Monday.AddHours(16.75);
            // Setting m_nextTime directly starts the calculation from a chosen time instead of the
            // previous result.
            s.CalculateNextInvokeTime();
            Assert.Equal(Monday.AddDays(1).AddHours(8), s.NextInvokeTime);

            // Friday 16:45: the weekend is skipped
            s.m_nextTime = Monday.AddDays(4).AddHours(16.75);
            s.CalculateNextInvokeTime();
            // 16:45 plus 30 minutes is 17:15, which is outside the range, and Saturday and Sunday
            // are off, so the next run is the following Monday at 08:00.
            Assert.Equal(Monday.AddDays(7).AddHours(8), s.NextInvokeTime);

            // before the range: moved to its start the same day
            var early = new IntervalSchedule("t-early", Monday.AddHours(5), 1800, new TimeSpan(8, 0, 0), new TimeSpan(17, 0, 0));
            early.CalculateNextInvokeTime();
            Assert.Equal(Monday.AddHours(8), early.NextInvokeTime);
        }

        [Fact]
        public void DailySchedule_SkipsDisabledWeekDays()
        {
            var s = new DailySchedule("t-daily", Monday.AddHours(6));
            s.SetAllWeekDays(true);
            s.CalculateNextInvokeTime();
            // With every weekday on, Monday 06:00 moves to Tuesday 06:00.
            Assert.Equal(Monday.AddDays(1).AddHours(6), s.NextInvokeTime);

            s.SetWeekDay(DayOfWeek.Wednesday, false);
            s.SetWeekDay(DayOfWeek.Thursday, false);
            s.CalculateNextInvokeTime();
            // From Tuesday, with Wednesday and Thursday off, the next run is Friday at 06:00.
            Assert.Equal(Monday.AddDays(4).AddHours(6), s.NextInvokeTime);
        }

        [Fact]
        public void WeeklyMonthlyAndOneTime_NextInvokeTime()
        {
            var w = new WeeklySchedule("t-weekly", Monday.AddHours(9));
            w.CalculateNextInvokeTime();
            Assert.Equal(Monday.AddDays(7).AddHours(9), w.NextInvokeTime);

            // day 31: the last day of a shorter month, then back to the 31st
            var m = new MonthlySchedule("t-monthly", new DateTime(2026, 1, 31, 10, 0, 0));
            m.CalculateNextInvokeTime();
            Assert.Equal(new DateTime(2026, 2, 28, 10, 0, 0), m.NextInvokeTime);
            m.CalculateNextInvokeTime();
            // February 2026 has 28 days, and the next step goes back to the 31st rather than
            // staying on the 28th.
            Assert.Equal(new DateTime(2026, 3, 31, 10, 0, 0), m.NextInvokeTime);

            var o = new OneTimeSchedule("t-once", Monday);
            o.CalculateNextInvokeTime();
            // A one-time schedule has no next run once calculated, so it reports
            // DateTime.MaxValue.
            Assert.Equal(DateTime.MaxValue, o.NextInvokeTime);
        }

        [Fact]
        public void Scheduler_RejectsDuplicateNameAndRemoves()
        {
            string name = "t-dup-" + Guid.NewGuid();
            // It is set a day ahead so it cannot fire during the test.
            Scheduler.AddSchedule(new DailySchedule(name, DateTime.Now.AddDays(1)));
            try
            {
                Assert.Throws<SchedulerException>(() => Scheduler.AddSchedule(new WeeklySchedule(name, DateTime.Now.AddDays(1))));
                // The rejected WeeklySchedule leaves the first entry in place.
                Assert.IsType<DailySchedule>(Scheduler.GetSchedule(name));
            }
            finally { Scheduler.RemoveSchedule(name); }
            Assert.Null(Scheduler.GetSchedule(name));
            Assert.Throws<SchedulerException>(() => Scheduler.RemoveSchedule(name));
        }

        [Fact]
        public void Scheduler_FiresDueScheduleAndMovesItOn()
        {
            string name = "t-fire-" + Guid.NewGuid();
            var fired = new ManualResetEventSlim();
            string firedName = null;
            // The range covers nearly the whole day, so the first run one second ahead falls
            // inside it.
            var s = new IntervalSchedule(name, DateTime.Now.AddSeconds(1), 3600, TimeSpan.Zero, new TimeSpan(23, 59, 59));
            s.OnTrigger += n => { firedName = n; fired.Set(); };
            Scheduler.AddSchedule(s);
            try
            {
                Assert.True(fired.Wait(5000));
                Assert.Equal(name, firedName);
                // After firing, the next run is more than 50 minutes away, which shows the
                // one-hour interval moved it on.
                Assert.True(s.NextInvokeTime > DateTime.Now.AddMinutes(50));
            }
            finally { Scheduler.RemoveSchedule(name); }
        }
    }
}
