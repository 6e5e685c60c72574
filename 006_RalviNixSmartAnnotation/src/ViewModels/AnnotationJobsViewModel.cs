using System;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SmartAnnotation.Properties;

namespace RalviNix.SmartAnnotation.ViewModels;

/// <summary>
/// The job rows of AnnotationJobsView: the new jobs of the selected views, or the queue, which can also be
/// filtered by view name and cleared of the jobs shown.
/// </summary>
public class AnnotationJobsViewModel : BaseViewModel
{
    public AnnotationJobsViewModel(string title, List<AnnotationJobRequestViewModel> jobs, bool isQueue)
    {
        Title = title;
        Jobs = jobs;
        IsQueue = isQueue;
        Jobs.ForEach(j => j.RefreshStatus());
    }

    public string Title { get; }
    public List<AnnotationJobRequestViewModel> Jobs { get; }
    public bool IsQueue { get; }

    private string _filter = string.Empty;
    public string Filter
    {
        get => _filter;
        set
        {
            _filter = value ?? string.Empty;
            OnPropertyChanged();
            OnPropertyChanged(nameof(ShownJobs));
        }
    }

    public List<AnnotationJobRequestViewModel> ShownJobs =>
        Jobs.Where(j => j.ViewTitle.IndexOf(_filter, StringComparison.OrdinalIgnoreCase) >= 0).ToList();

    public string StatusToolTip => Jobs.All(j => j.Status) ? Resources.JobsStatusSuccessToolTip : Resources.JobsStatusWarningToolTip;

    public void Clear()
    {
        var shown = ShownJobs;
        Jobs.RemoveAll(shown.Contains);
        OnPropertyChanged(nameof(ShownJobs));
        OnPropertyChanged(nameof(StatusToolTip));
    }
}
