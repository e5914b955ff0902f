/*
 * Owns at most one active scale and forwards weighing, zero, tare, cash drawer and print calls to
 * it. At construction it creates one instance of every concrete IScaleService type in this
 * assembly. GetDeviceTypes and GetDeviceDefArgs read from that list, and Open picks the first
 * instance whose ScaleNo equals the requested device type. While no scale is selected, each
 * forwarding method does nothing, so Open must succeed first. Close clears the selection so
 * another device can be opened.
 */
using J.Core.Events;
using K.Service;
using K.Service.Dtos.Weight;
using System;
using System.Collections.Generic;
using System.Linq;

namespace K.WeighService
{
    public class WeighServiceImpl : IWeighService
    {
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Null means no scale is open. Otherwise it points at one of the shared instances in
        /// _scaleServices, so state held by that object carries over to a later Open of the same
        /// type.
        /// </summary>
        private IScaleService _scale;
        private readonly List<IScaleService> _scaleServices;

        public WeighServiceImpl(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _scaleServices = GetScaleServices();
        }

        /// <summary>
        /// 关闭设备
        /// </summary>
        public void Close()
        {
            if (_scale == null)
            {
                return;
            }
            try
            {
                _scale.Close();
            }
            catch (Exception e)
            {
                Log.WriteLog("Close", "关闭失败失败", e);
            }
            finally
            {
                // Cleared in finally, so a failed close still lets Open select a device again.
                _scale = null;
            }
        }

        /// <summary>
        /// 获取所有计量秤
        /// </summary>
        /// <returns></returns>
        private List<IScaleService> GetScaleServices()
        {
            var services = new List<IScaleService>();
            var scaleTypes = typeof(WeighServiceImpl).Assembly.GetTypes()
                            .Where(t => t.IsClass && !t.IsAbstract && typeof(IScaleService).IsAssignableFrom(t)).ToList();
            foreach (var scaleType in scaleTypes)
            {
                // Each scale type needs a public parameterless constructor; otherwise
                // Activator.CreateInstance throws and this service cannot be constructed.
                var scaleService = Activator.CreateInstance(scaleType) as IScaleService;
                if (scaleService != null)
                {
                    services.Add(scaleService);
                }
            }
            return services;
        }

        /// <summary>
        /// 获取支持的计量秤
        /// </summary>
        /// <returns></returns>
        public List<ScaleTypeModel> GetDeviceTypes()
        {
            return _scaleServices.Select(scaleService => scaleService.GetScaleType())
                .Where(scaleModel => scaleModel != null)
                .ToList()
                .OrderBy(x => x.ScaleName)
                .ToList();
        }

        public ScaleInitParam GetDeviceDefArgs(string deviceType)
        {
            return _scaleServices.FirstOrDefault(x => x.GetScaleType()?.ScaleNo == deviceType)?.DefaultArguments();
        }

        public void Open(string deviceType, ScaleInitParam comParams)
        {
            try
            {
                // An already open scale wins, so callers must Close before switching to another
                // device type.
                if (_scale != null)
                    return;
                if (string.IsNullOrEmpty(deviceType))
                    return;
                _scale = _scaleServices.FirstOrDefault(x => x.GetScaleType()?.ScaleNo == deviceType);

                if (_scale == null)
                    return;

                // The order matters: parameters are applied before the port opens, and the first
                // command needs the open port. The open status is set only when every step before
                // it succeeded.
                _scale.ScaleInit(comParams);
                _scale.Open();
                //连接电子秤后，下发给电子秤的第一条命令
                _scale.SendFirstCommandToScale();
                _scale.SetOpenStatus(true);
            }
            catch (Exception ex)
            {
                // After a failure the scale is closed again and none is selected, so ReadWeight
                // answers null and a later Open can try again.
                Log.WriteLog("Open", $"[{deviceType}]称打开失败,参数{comParams}", ex);
                Close();
            }
        }

        public WeightResult ReadWeight()
        {
            return _scale?.ReadWeight();
        }

        public void SendTare(string weight)
        {
            _scale?.SendTare(weight);
        }

        public void SendZero()
        {
            _scale?.SendZero();
        }

        public void OpenCashDrawer()
        {
            _scale?.OpenCashDrawer();
        }

        public void Print(byte[] buffer)
        {
            _scale?.OpenPrinterInit();
            _scale?.Print(buffer);
            _scale?.ClosePrinter();
        }
    }
}
